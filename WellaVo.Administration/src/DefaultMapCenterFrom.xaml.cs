/*
 * Window code-behind that MEF exports, creating a new instance per import; the injected view model
 * is stored as DataContext for its bindings.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;


namespace WellaVo.Administration
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class DefaultMapCenterFrom : BaseWindow
    {
        public DefaultMapCenterFrom()
        {
            this.InitializeComponent();
        }

        [Import]
        public DefaultMapCenterFromViewModel ViewModel
        {
            // Yields null if DataContext holds a different type.
            get { return this.DataContext as DefaultMapCenterFromViewModel; }
            set { this.DataContext = value; }
        }
    }
}
