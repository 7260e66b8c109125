/*
 * A window supplied through MEF, created anew for each import. Its only logic is setting the
 * injected SparePartsTagFormViewModel as its DataContext, and the rest lives in markup and that
 * view model.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Fleet
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class SparePartsTagForm : BaseWindow
    {
        #region properties
        [Import]
        public SparePartsTagFormViewModel ViewModel
        {
            get { return this.DataContext as SparePartsTagFormViewModel; }
            set { this.DataContext = value; }
        }
        #endregion
        public SparePartsTagForm()
        {
            InitializeComponent();
        }
    }
}
