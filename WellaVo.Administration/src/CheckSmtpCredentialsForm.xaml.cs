/*
 * Window code-behind that MEF exports, creating a new instance for each import; the injected view
 * model becomes the window's binding source.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;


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

        [Import]
        public CheckSmtpCredentialsFormViewModel ViewModel
        {
            // Returns null when DataContext holds anything other than this view model type.
            get { return this.DataContext as CheckSmtpCredentialsFormViewModel; }
            set { this.DataContext = value; }
        }
    }
}
