#region Using Directives
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;
#endregion

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for CustomStatusPane.xaml
    /// </summary>
    [Export("CustomStatusPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class CustomStatusPane : DocumentPaneBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomStatusPane" /> class.
        /// </summary>
        public CustomStatusPane()
        {
            // The pane is exported as Shared, so every import of "CustomStatusPane" from the same
            // container gets this one instance.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>
        /// The view model.
        /// </value>
        [Import]
        public CustomStatusPaneViewModel ViewModel
        {
            // Null until MEF satisfies the import, or when DataContext holds another type.
            get { return DataContext as CustomStatusPaneViewModel; }
            // Assigning DataContext makes the child bindings resolve against this view model.
            set { DataContext = value; }
        }

        /// <summary>
        /// The pane is a shared export, so it is built once; reloading here on each activation
        /// keeps the list current.
        /// </summary>
        private void DocumentPaneBase_Activated(object sender, System.EventArgs e)
        {
            ViewModel.LoadViewModel();
        }
    }
}
