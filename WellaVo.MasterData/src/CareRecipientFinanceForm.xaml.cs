/*
 * A non-shared MEF window, created anew for each import, whose imported finance view model is
 * stored as its data context and read back through a type cast.
 */
using System.ComponentModel.Composition;

using WellaVo.Infrastructure;

namespace WellaVo.MasterData
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class CareRecipientFinanceForm : BaseWindow
    {
        public CareRecipientFinanceForm()
        {
            InitializeComponent();
        }

        [Import]
        public CareRecipientFinanceFormViewModel ViewModel
        {
            get { return DataContext as CareRecipientFinanceFormViewModel; }
            set { DataContext = value; }
        }
    }
}
