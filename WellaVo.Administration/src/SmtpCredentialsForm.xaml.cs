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
    public partial class SmtpCredentialsForm : BaseWindow
    {
        public SmtpCredentialsForm()
        {
            this.InitializeComponent();
        }

        [Import]
        public SmtpCredentialsFormViewModel ViewModel
        {
            // Yields null if DataContext holds a different type.
            get { return this.DataContext as SmtpCredentialsFormViewModel; }
            set { this.DataContext = value; }
        }

    }
}
