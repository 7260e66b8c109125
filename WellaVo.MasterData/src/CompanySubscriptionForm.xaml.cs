/*
 * Subscription form window exported through MEF as a non-shared part; its view model arrives by
 * property import and is held solely in DataContext for the XAML bindings.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using WellaVo.Infrastructure;

namespace WellaVo.MasterData {
    [Export]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public partial class CompanySubscriptionForm : BaseWindow {
        public CompanySubscriptionForm() {
            InitializeComponent();
        }

        #region Property

        [Import]
        public CompanySubscriptionFormViewModel ViewModel
        {
            get { return DataContext as CompanySubscriptionFormViewModel; }
            // Runs after construction during composition, replacing whatever DataContext
            // InitializeComponent left.
            set { DataContext = value; }
        }

        #endregion
    }
}
