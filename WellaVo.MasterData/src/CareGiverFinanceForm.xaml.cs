/*
 * A window exported through MEF as non-shared, so every import gets its own instance; the imported
 * view model is stored as its data context.
 */
using System.ComponentModel.Composition;

using WellaVo.Infrastructure;

namespace WellaVo.MasterData
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class CareGiverFinanceForm : BaseWindow
    {
        public CareGiverFinanceForm()
        {
            InitializeComponent();
        }

        [Import]
        public CareGiverFinanceFormViewModel ViewModel
        {
            get { return DataContext as CareGiverFinanceFormViewModel; }
            set { DataContext = value; }
        }
    }
}
