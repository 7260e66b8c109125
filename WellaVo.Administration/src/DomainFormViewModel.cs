/*
 * Drives the custom domain dialog. SaveChanges sends the domain to one of three web API calls,
 * chosen by DataAction, and a separate verify command asks the service for the domain's
 * verification state. Every reply goes through ShowResult, which sets HasError and DialogResult
 * together and shows the service's error text as an alert.
 */
using System.ComponentModel.Composition;
using WellaVo.Data;
using WellaVo.Data.Agent;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;

namespace WellaVo.Administration
{
    /// <summary>
    /// Adds, verifies, updates or removes a custom domain of the database through the web API;
    /// nothing is saved in the local database.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DomainFormViewModel : FormViewModelBase<CustomDomain>
    {
        public DomainFormViewModel()
        {
            // Verification needs an existing domain, so the command is off for create and delete.
            this.VerifyCommand = new DelegateCommand(this.OnVerifyCommand, () => this.DataAction != DataAction.Create && this.DataAction != DataAction.Delete);
        }

        public DelegateCommand VerifyCommand { get; private set; }

        public bool IsNew
        {
            get { return this.DataAction == DataAction.Create; }
        }

        public override void InitModel()
        {
            // Both the command and IsNew depend on DataAction, so both are re-evaluated here.
            this.VerifyCommand.RaiseCanExecuteChanged();
            this.OnPropertyChanged(() => this.IsNew);
        }

        public override void SaveChanges()
        {
            CustomDomain result;
            switch (this.DataAction)
            {
                case DataAction.Create:
                    result = WebApiClient.Instance.AddDomain(this.EditObject);
                    break;
                case DataAction.Delete:
                    result = WebApiClient.Instance.RemoveDomain(this.EditObject);
                    break;
                // Any action other than create or delete, such as update, saves the domain
                // settings under the domain's database name.
                default:
                    result = WebApiClient.Instance.UpdateDomainSettings(this.EditObject.DatabaseName, this.EditObject);
                    break;
            }

            this.ShowResult(result);
        }

        protected override bool IsModelValid()
        {
            return this.EditObject != null && !string.IsNullOrWhiteSpace(this.EditObject.DomainName);
        }

        private void OnVerifyCommand()
        {
            var result = WebApiClient.Instance.VerifyDomain(this.EditObject);
            if (result != null)
            {
                // Only the verified flag is copied from the reply; raising the change for
                // EditObject makes bindings on it read the object again.
                this.EditObject.IsVerified = result.IsVerified;
                this.OnPropertyChanged(() => this.EditObject);
            }

            this.ShowResult(result);
            // Verifying is not a save, so a failed check is shown without leaving the form in an
            // error state.
            this.HasError = false;
        }

        /// <summary>
        /// No answer or an answer with an error message keeps the form open and shows why.
        /// </summary>
        private void ShowResult(CustomDomain result)
        {
            this.HasError = result == null || !string.IsNullOrWhiteSpace(result.ErrorMessage);
            this.DialogResult = !this.HasError;
            if (result != null && this.HasError)
            {
                MessageService.ShowAlertMessage(result.ErrorMessage);
            }
        }
    }
}
