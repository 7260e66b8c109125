using System.ComponentModel.Composition;
using WellaVo.Data.Interface;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.Events;
using WellaVo.Data.ViewModel;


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

        /// <summary>
        /// Set by MEF during composition and held as DataContext; reading it returns null if
        /// DataContext was replaced by another type.
        /// </summary>
        [Import]
        public DefaultMapCenterFromViewModel ViewModel
        {
            get { return this.DataContext as DefaultMapCenterFromViewModel; }
            set { this.DataContext = value; }
        }
    }
}
