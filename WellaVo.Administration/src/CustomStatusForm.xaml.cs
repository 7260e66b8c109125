#region Using Directives
using System.ComponentModel.Composition;
using System.Windows;
using WellaVo.Infrastructure;
#endregion

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for CustomStatusForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CustomStatusForm : BaseWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomStatusForm"/> class.
        /// </summary>
        public CustomStatusForm()
        {
            // MEF sets the ViewModel import only after this constructor returns, so bindings
            // created here start without the view model.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>
        /// The view model.
        /// </value>
        [Import]
        public CustomStatusFormViewModel ViewModel
        {
            get
            {
                // Returns null when DataContext holds anything other than this view model type.
                return DataContext as CustomStatusFormViewModel;
            }

            set
            {
                DataContext = value;
            }
        }
    }
}
