/*
 * Window code-behind that MEF exports, creating a new instance per import; the injected view model
 * is stored as DataContext for bindings.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class LastCleanDataTimeForm : BaseWindow
    {
        public LastCleanDataTimeForm()
        {
            InitializeComponent();
        }

        [Import]
        public LastCleanDataTimeFormViewModel ViewModel
        {
            // Yields null if DataContext holds a different type.
            get { return this.DataContext as LastCleanDataTimeFormViewModel; }
            set { this.DataContext = value; }
        }
    }
}
