/*
 * Drives the master-data forms and the company import against in-memory contexts, then checks what
 * they leave behind. It looks at the imported care recipient and its main contact, the address a
 * saved contact gets, the skill levels offered, and the error text each subscription form returns
 * per property through its indexer. Each test builds a fresh InfrastructureTests.ImportContext, so
 * no state carries from one test to the next. The static constructor makes sure that class's own
 * static setup has run before any test here.
 */
namespace WellaVo.Tests
{
    using System.Linq;
    using System.Runtime.CompilerServices;
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;
    using WellaVo.MasterData;
    using Xunit;

    public class MasterDataTests
    {
        static MasterDataTests()
        {
            // The import below runs on InfrastructureTests' in-memory context, which its static
            // constructor prepares.
            RuntimeHelpers.RunClassConstructor(typeof(InfrastructureTests).TypeHandle);
        }

        [Fact]
        public void ImportingCareRecipientsMakesCareRecipientsNamedByFirstAndLastName()
        {
            var context = new InfrastructureTests.ImportContext();
            context.Currency.Add(new Currency { Id = 3, Code = "EUR", Name = "Euro" });
            context.AddNumberSeries("DebitorNo", "\"PAY\"####");

            var import = new ImportProcessingCompany();
            // The CSV has a header and one row whose client number and name are empty, so the
            // company's name must come from the first and last names.
            var parameters = InfrastructureTests.Parameters(context, InfrastructureTests.ImportCsv("Client no;Name;First name;Last name\n;;Ann;Berg\n"), "ClientNo", "Name", "FirstName", "LastName", "RfId");
            parameters.CompanyImportTemplate = ImportCompanyTypeEnum.CareRecipient;
            parameters.ImportBehavior = ImportBehavior.OverrideAll;
            import.ImportData(parameters);

            Assert.Empty(import.ErrorList);
            // Added records only what AddRange received, so Single shows the import added exactly
            // one company in one bulk call; a plain Add would leave Added empty.
            var created = context.Company.Added.Single();
            Assert.Equal("Ann Berg", created.Name);
            Assert.True(created.IsCareRecipient);
            Assert.False(created.IsOrganisation);
            Assert.True(context.CompanyContact.Local.Single().IsMainContact);
        }

        [Fact]
        public void AContactWithoutACountryIsSavedWithoutAnAddress()
        {
            var context = new InfrastructureTests.ImportContext();
            // The stored address matches the street but carries a country, so it must not be
            // attached to a contact that has none.
            context.CompanyAddress.Add(new CompanyAddress { Address = "Annenstrasse 1", CountryId = 40 });
            var contact = new CompanyContact { FirstName = "Ann", LastName = "Berg", Address = "Annenstrasse 1" };
            var model = new CareRecipientContactFormViewModel { DbContext = context, DataAction = DataAction.New, EditObject = contact, Parameters = new object[] { null, null, false } };

            model.SaveChanges();

            Assert.Same(contact, context.CompanyContact.Local.Single());
            Assert.Null(contact.CompanyAddress);
        }

        [Fact]
        public void AContactAtAStoredAddressOfItsCompanyTakesThatAddressWithoutAddingItAgain()
        {
            var context = new InfrastructureTests.ImportContext();
            // Company, street, zip code, city and country all match the contact's, and the stored
            // row already has Id 5.
            var stored = context.CompanyAddress.Add(new CompanyAddress { Id = 5, CompanyId = 2, Address = "Annenstrasse 1", Zipcode = "8020", City = "Graz", CountryId = 40 });
            var contact = new CompanyContact { CompanyId = 2, FirstName = "Ann", LastName = "Berg", Address = "Annenstrasse 1", Zipcode = "8020", City = "Graz", CountryId = 40 };
            var model = new CareRecipientContactFormViewModel { DbContext = context, DataAction = DataAction.New, EditObject = contact, Parameters = new object[] { null, null, false } };

            model.SaveChanges();

            Assert.Same(stored, contact.CompanyAddress);
            Assert.Equal(5, contact.CompanyAddressId);
            // Local still holds one row, so the form reused the stored address instead of adding a
            // copy.
            Assert.Same(stored, context.CompanyAddress.Local.Single());
        }

        [Fact]
        public void SwitchingToASkillWithoutLevelsDropsTheOldSkillsLevels()
        {
            var context = new InfrastructureTests.ImportContext { SkillLink = new MemorySet<SkillLink>() };
            var model = new ContactSkillFormViewModel { DbContext = context, EditObject = new SkillLink { ContactId = 1 } };
            // Levels are first taken from a skill with two of them and one is picked; the second
            // skill's Levels string is empty, so the list must empty and the picked level must not
            // survive.
            model.SelectedSkill = new Skill { Id = 1, Levels = "Basic,Expert" };
            model.SelectedLevel = "Expert";

            model.SelectedSkill = new Skill { Id = 2, Levels = "" };

            Assert.Empty(model.Levels);
            Assert.Null(model.SelectedLevel);
        }

        [Fact]
        public void SubscriptionLineOfTheMainItemHoldsNoMoreThanItsMaximumUnits()
        {
            // A MaxMainItemUnits of 0 allows no unit, so once the line becomes the main item its
            // forced Amount of 1 breaks the limit and both properties report an error.
            var line = new CompanySubscriptionLineFormViewModel { MaxMainItemUnits = 0 };

            line.IsMainItem = true;

            Assert.True(line.FixedAmount);
            Assert.Equal(1, line.Amount);
            Assert.NotNull(line[nameof(line.Amount)]);
            Assert.NotNull(line[nameof(line.MaxMainItemUnits)]);
            Assert.False(line.IsValid);

            // Raising the maximum to 1 fits the single fixed unit and clears both errors.
            line.MaxMainItemUnits = 1;

            Assert.Null(line[nameof(line.Amount)]);
            Assert.Null(line[nameof(line.MaxMainItemUnits)]);
        }

        [Fact]
        public void SubscriptionPeriodsStayWithinTheContract()
        {
            var subscription = new CompanySubscriptionFormViewModel { ContractPeriod = 12, InvoicePeriod = 12 };

            // Shrinking the contract from 12 to 3 pulls the invoice period down to 3 and leaves 1
            // and 3 as the only payment periods.
            subscription.ContractPeriod = 3;

            Assert.Equal(3, subscription.InvoicePeriod);
            Assert.Equal(new[] { 1, 3 }, subscription.PaymentPeriods.Values);

            // With a contract period of 3, a renewal of 1, a discount of 6 and a test period of 92
            // are each rejected, while 3, 3 and 91 below are accepted; the indexer returns null
            // for a property with no error.
            subscription.RenewalPeriod = 1;
            subscription.DiscountPeriod = 6;
            subscription.TestPeriod = 92;
            Assert.NotNull(subscription[nameof(subscription.RenewalPeriod)]);
            Assert.NotNull(subscription[nameof(subscription.DiscountPeriod)]);
            Assert.NotNull(subscription[nameof(subscription.TestPeriod)]);

            subscription.RenewalPeriod = 3;
            subscription.DiscountPeriod = 3;
            subscription.TestPeriod = 91;
            Assert.Null(subscription[nameof(subscription.RenewalPeriod)]);
            Assert.Null(subscription[nameof(subscription.DiscountPeriod)]);
            Assert.Null(subscription[nameof(subscription.TestPeriod)]);
        }
    }
}
