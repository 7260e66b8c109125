/*
 * A pane that MEF shares as one instance under the contract name "AccountPane". When the view
 * model is injected it becomes the DataContext and receives the pane's GridView.
 * DocumentPaneBase_Activated reloads the view model's data.
 */
using System;
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Payments
{
    [Export("AccountPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class AccountPane : DocumentPaneBase
    {
        public AccountPane()
        {
            InitializeComponent();
        }

        [Import]
        public AccountPaneViewModel ViewModel
        {
            get { return DataContext as AccountPaneViewModel; }
            set
            {
                DataContext = value;
                ViewModel.GridView = GridView;
            }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            ViewModel.LoadViewModel();
        }
    }
}
