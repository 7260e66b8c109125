/*
 * Pane exported through MEF as one shared instance; MEF injects its view model through ViewModel,
 * which becomes the DataContext and is then loaded.
 */
namespace WellaVo.Administration
{
    using System.ComponentModel.Composition;

    using WellaVo.Infrastructure;

    [Export("AzureRolePane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class AzureRolePane : DocumentPaneBase
    {
        public AzureRolePane()
        {
            InitializeComponent();
        }

        [Import]
        public AzureRolePaneViewModel ViewModel
        {
            get => DataContext as AzureRolePaneViewModel;
            set
            {
                DataContext = value;
                // The getter reads DataContext back, so this call reaches the instance just
                // assigned.
                ViewModel.LoadViewModel();
            }
        }       
    }
}
