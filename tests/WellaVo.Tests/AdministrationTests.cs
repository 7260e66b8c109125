/*
 * Drives administration and settings forms through their view models: export dates and e-mail
 * checks, the SMTP test mail, the minimum amount, caption fields, new themes, and command state
 * before InitModel. It also covers saving binary settings, role user mappings and company module
 * labels. Forms that save run on SettingsContext, the in-memory import context whose SaveChanges
 * writes nothing, so a second form built on the same context reads back what the first left in its
 * sets. The probe subclasses turn each form's IsModelValid into a Valid property for the asserts.
 */
namespace WellaVo.Tests
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using WellaVo.Administration;
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;
    using Xunit;

    public class AdministrationTests
    {
        static AdministrationTests()
        {
            // The settings tests run on InfrastructureTests' in-memory context, which its static
            // constructor prepares.
            RuntimeHelpers.RunClassConstructor(typeof(InfrastructureTests).TypeHandle);
        }

        [Fact]
        public void DepExportNeedsBothDatesAndAnEmailAddress()
        {
            var export = new DepExportFormViewModel();
            // InitModel gives both dates a value, so right after it only the empty e-mail address
            // is flagged.
            export.InitModel();

            Assert.False(export.FromDateError);
            Assert.False(export.ToDateError);
            Assert.True(export.EmailError);
            Assert.NotNull(export.InvalidEmailAddressToolTipMessage);

            export.Email = "office@example.com";
            Assert.False(export.EmailError);

            // DateTime.MinValue is not accepted as a from date.
            export.FromDate = DateTime.MinValue;
            Assert.True(export.FromDateError);
        }

        [Fact]
        public void TestMailIsSentOnlyWithValidAddressesSubjectAndBody()
        {
            // Recipient, subject and body are all usable here, so the sender without an @ is what
            // makes the mail invalid.
            var check = new CheckSmtpProbe { Sender = "sender", Recipient = "to@example.com", Subject = "Test", Body = "Body" };
            Assert.False(check.Valid);

            // The form keeps an invalid mail: nothing is sent and the dialog stays open.
            check.SaveCommand.Execute(null);
            Assert.False(check.DialogResult);

            // Once the sender is an address the mail is valid again; a subject of a single space
            // then makes it invalid, so blank text counts as missing.
            check.Sender = "from@example.com";
            Assert.True(check.Valid);
            check.Subject = " ";
            Assert.False(check.Valid);
        }

        [Fact]
        public void SettingsFormsAcceptOnlyValidValues()
        {
            // The form validates the Value of its Setup edit object, and an address without an @
            // fails.
            var email = new AdministratorEmailProbe { EditObject = new Setup { Value = "office.example.com" } };
            Assert.False(email.Valid);
            email.EditObject.Value = "office@example.com";
            Assert.True(email.Valid);

            // Zero fails as a minimum amount, while 0.5 passes.
            var amount = new MinimumAmountProbe { Value = 0 };
            Assert.False(amount.Valid);
            amount.Value = 0.5m;
            Assert.True(amount.Valid);
        }

        [Fact]
        public void TheAdministratorEmailMayHaveASubdomainAndALongTopLevelDomain()
        {
            var email = new AdministratorEmailProbe { EditObject = new Setup { Value = "admin@mail.my-firm.info" } };
            Assert.True(email.Valid);
        }

        [Fact]
        public void CaptionFieldsNeedOneChosenField()
        {
            // The view runs the selection command after each change, and the test does the same:
            // with no field chosen the form is invalid, and with one it is valid.
            var captions = new CaptionFieldsFormViewModel { SelectedFields = new ObservableCollection<string>() };

            captions.SelectedItemChangedCommand.Execute();
            Assert.False(captions.IsValid);

            captions.SelectedFields.Add("Speed");
            captions.SelectedItemChangedCommand.Execute();
            Assert.True(captions.IsValid);
        }

        [Fact]
        public void ANewThemeFormHasAThemeToEdit()
        {
            var form = new ThemeFormViewModel { DataAction = DataAction.New };
            form.InitModel();

            Assert.NotNull(form.EditObject);
        }

        [Fact]
        public void RoleAndPaymentTermsButtonsCanAskTheirCommandsBeforeInitModel()
        {
            // A form's buttons ask CanExecute when MEF hands the view its view model, before
            // FormController has run InitModel.
            var role = new RoleFormViewModel();
            var azureRole = new AzureRoleFormViewModel();
            var commands = new[] { role.EditRoleRightsCommand, role.RemoveUserCommand, role.RemoveAllUsersCommand, azureRole.EditRoleRightsCommand, azureRole.RemoveUserCommand, azureRole.RemoveAllUsersCommand, new PaymentTermsFormViewModel().CheckCodeCommand };

            // Each command must answer false, and not throw, while InitModel has not run.
            Assert.All(commands, x => Assert.False(x.CanExecute(null)));
        }

        [Fact]
        public void AnEncryptedBinarySettingKeepsItsBytes()
        {
            var context = new SettingsContext();
            context.Setup.Add(new Setup { Id = 1, Name = "Binary", IsBlob = true, IsEncrypted = true });
            // Whatever these bytes are, they must come back unchanged after an encrypted save and
            // a reopen on the same context.
            var bytes = new byte[] { 0x00, 0x80, 0xC3, 0xFF, 0x41 };
            var form = new DatabaseSettingsFormViewModel { DbContext = context, DataAction = DataAction.EDIT, EditObjectId = 1 };
            form.InitModel();
            form.BlobByteValue = bytes;
            // The save runs on SettingsContext, so the value stays only in the in-memory Setup set
            // that the reopened form loads.
            form.SaveChanges();

            var reopened = new DatabaseSettingsFormViewModel { DbContext = context, DataAction = DataAction.EDIT, EditObjectId = 1 };
            reopened.InitModel();
            Assert.Equal(bytes, reopened.BlobByteValue);
        }

        [Fact]
        public void UsersTickedForARoleAreMappedUnderTheirOwnIds()
        {
            var context = new SettingsContext();
            // SettingsContext has no memory sets for role mappings and users, so the test adds
            // them before filling them.
            context.DbRoleMapping = new MemorySet<DbRoleMapping>();
            context.AppUser = new MemorySet<AppUser>();
            context.DbRoleMapping.Add(new DbRoleMapping { Id = 1, RoleId = 5, RoleName = "Office", UserId = 40, UserName = "anna" });
            context.AppUser.Add(new AppUser { Id = 40, Name = "anna" });
            context.AppUser.Add(new AppUser { Id = 12, Name = "ben" });
            var form = new UserSelectFormViewModel { DbContext = context, DataAction = DataAction.Update, EditObject = new DbRole { Uid = 5, Name = "Office" } };
            form.InitModel();

            // User 40 already has a mapping to role 5 and the list holds one user. Ticking that
            // user and saving must add a mapping whose UserId is 12, the id of user 12.
            Assert.Single(form.UsersList).IsMapped = true;
            form.SaveChanges();

            var added = context.DbRoleMapping.Local.Single(x => x.UserName == "ben");
            Assert.Equal(12, added.UserId);
        }

        [Fact]
        public void CompanyModuleLabelsAreSavedWhenTheSettingHeldNoXmlYet()
        {
            var context = new SettingsContext();
            // The setting starts as a blob with no value, so the first save has to create the XML
            // that holds the labels.
            context.Setup.Add(new Setup { Id = 1, Name = "UIResources.CompanyModule", IsBlob = true });
            // Parameters passes the same setting name as the Setup row's Name.
            var form = new UiResourcesFormViewModel { DbContext = context, DataAction = DataAction.EDIT, EditObjectId = 1, Parameters = new object[] { "UIResources.CompanyModule" } };
            form.InitModel();
            form.CareGiverEn = "Carer";
            form.CareGiverDe = "Betreuer";
            form.CareGiverBg = "Gledachka";
            form.CareRecipientEn = "Client";
            form.CareRecipientDe = "Klient";
            form.CareRecipientBg = "Klient BG";
            form.SaveChanges();

            var reopened = new UiResourcesFormViewModel { DbContext = context, DataAction = DataAction.EDIT, EditObjectId = 1, Parameters = new object[] { "UIResources.CompanyModule" } };
            reopened.InitModel();
            // Labels of two different languages are read back from the reopened form to show what
            // the first form saved.
            Assert.Equal("Betreuer", reopened.CareGiverDe);
            Assert.Equal("Klient BG", reopened.CareRecipientBg);
        }

        /// <summary>
        /// Lets the asserts read the form's IsModelValid result as Valid; the two probes below do
        /// the same for their forms.
        /// </summary>
        private class AdministratorEmailProbe : AdministratorEmailFormViewModel
        {
            public bool Valid => this.IsModelValid();
        }

        private class MinimumAmountProbe : MinimumAmountFormViewModel
        {
            public bool Valid => this.IsModelValid();
        }

        private class CheckSmtpProbe : CheckSmtpCredentialsFormViewModel
        {
            public bool Valid => this.IsModelValid();
        }

        /// <summary>The import tests' context; SaveChanges writes nothing.</summary>
        private class SettingsContext : InfrastructureTests.ImportContext
        {
            /// <summary>
            /// Returning 0 leaves every change in the memory sets, so the tests read their results
            /// back from Local or from a reopened form.
            /// </summary>
            public override int SaveChanges()
            {
                return 0;
            }
        }
    }
}
