/*
 * Created anew for each MEF request, this window sets its imported view model as its DataContext.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class UseCommissionNumberForm : BaseWindow
    {
        public UseCommissionNumberForm()
        {
            InitializeComponent();
        }

        [Import]
        public UseCommissionNumberFormViewModel ViewModel
        {
            get
            {
                return DataContext as UseCommissionNumberFormViewModel;
            }
            set
            {
                // Setting DataContext here is what puts the view model in reach of the window's
                // bindings.
                DataContext = value;
            }
        }
    }
}
