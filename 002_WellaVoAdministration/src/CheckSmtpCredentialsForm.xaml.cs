using System.ComponentModel.Composition;
using WellaVo.Data.Interface;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.Events;
using WellaVo.Data.ViewModel;


namespace WellaVo.Administration
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class CheckSmtpCredentialsForm : BaseWindow
    {
        public CheckSmtpCredentialsForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// MEF assigns this during composition and it becomes the DataContext; the getter returns
        /// null for any other DataContext type.
        /// </summary>
        [Import]
        public CheckSmtpCredentialsFormViewModel ViewModel
        {
            get { return this.DataContext as CheckSmtpCredentialsFormViewModel; }
            set { this.DataContext = value; }
        }
    }
}
