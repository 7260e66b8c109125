/*
 * A window made fresh for each import whose view model arrives through MEF; setting it lets the
 * view model know its owner, makes it the data context and supplies a default close action that
 * closes this window.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.ServicesDone
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class DeviceLocationFilterForm : BaseWindow
    {
        public DeviceLocationFilterForm()
        {
            this.InitializeComponent();
        }

        #region view models

        [Import]
        public DeviceLocationFilterFormViewModel ViewModel
        {
            get { return DataContext as DeviceLocationFilterFormViewModel; }
            set
            {
                value.SetOwner(this);
                this.SetViewModel(value);
            }
        }

        private void SetViewModel(DeviceLocationFilterFormViewModel value)
        {
            this.DataContext = value;
            // A close action already assigned is kept; only an unset one is replaced with closing
            // this window.
            if (value.CloseAction == null)
                value.CloseAction = () =>
                {
                    this.Close();
                };
        }

        #endregion
    }
}
