/*
 * A shared, exported document pane that receives its view model by import, sets it as DataContext
 * and loads it, and passes double-clicks to that view model.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace WellaVo.Transport
{
    /// <summary>
    /// Interaction logic for DispositionPane.xaml
    /// </summary>
    [Export("DispositionPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class DispositionPane : DocumentPaneBase
    {
        public DispositionPane()
        {
            InitializeComponent();
        }

        [Import]
        public DispositionPaneViewModel ViewModel
        {
            get
            {
                return this.DataContext as DispositionPaneViewModel;
            }

            set
            {
                // The getter reads DataContext, so it must be assigned before LoadViewModel is
                // called through ViewModel.
                this.DataContext = value;
                ViewModel.LoadViewModel();
            }
        }

        /// <summary>
        /// Relies on the imported view model already being the DataContext.
        /// </summary>
        public void HandleDoubleClick(object sender, MouseEventArgs e)
        {
            ViewModel.OpenTransportEditDialog();
        }
    }
}
