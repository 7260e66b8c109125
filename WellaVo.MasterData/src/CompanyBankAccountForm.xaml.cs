/*
 * Bank account form window exported through MEF as a non-shared part, so each import gets its own
 * window; the injected view model is kept only as the DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Telerik.Windows.Controls;
using WellaVo.Infrastructure;

namespace WellaVo.MasterData
{
    [Export]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public partial class CompanyBankAccountForm : BaseWindow
    {
        public CompanyBankAccountForm()
        {
            InitializeComponent();
        }

        #region Property

        [Import]
        public CompanyBankAccountFormViewModel ViewModel
        {
            // The cast returns null rather than throwing if DataContext is some other object.
            get { return DataContext as CompanyBankAccountFormViewModel; }
            set { DataContext = value; }
        }

        #endregion
    }
}
