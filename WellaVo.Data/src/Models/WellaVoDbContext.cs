/*
 * The Entity Framework context over the company database, and the place where the process keeps
 * which database that is. A static connection string is "Not set" until it is assigned, and again
 * after ClearConnectionString. The parameterless constructor reads it, so it has to be set before
 * contexts are made. Beside one DbSet per table, instance helpers read the current login through
 * SUSER_SNAME(), the owning company with its currency and logo from Setup rows, today's active
 * price lists and role-based permissions. Each helper runs its own queries on this context.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Data.SqlClient;
using System.IO;
using System.Linq;

namespace WellaVo.Data.Models
{
    /// <summary>
    /// The Entity Framework context over the company database. The parameterless constructor opens
    /// the database that the login form set in ConnectionString; the database already exists, so
    /// no initializer creates or migrates it.
    /// </summary>
    public class WellaVoDbContext : DbContext
    {
        /// <summary>
        /// ConnectionString holds this value at start and after ClearConnectionString.
        /// </summary>
        public const string ConnectionStringNotSet = "Not set";

        /// <summary>
        /// One value serves the whole process: every context shares it, and it is read and written
        /// without locking.
        /// </summary>
        private static string connectionString = ConnectionStringNotSet;

        /// <summary>
        /// The static constructor runs once, before the first context is made or any static member
        /// is used, so the null initializer is in place before Entity Framework first opens the
        /// database. From then on Entity Framework also never checks the schema against the model.
        /// </summary>
        static WellaVoDbContext()
        {
            Database.SetInitializer<WellaVoDbContext>(null);
        }

        /// <summary>
        /// ConnectionString is read at construction, so each context keeps the string that was
        /// current when it was made. A context made before login, or after ClearConnectionString,
        /// gets "Not set", and a later change to ConnectionString does not reach it.
        /// </summary>
        public WellaVoDbContext()
            : this(ConnectionString)
        {
        }

        /// <summary>
        /// This constructor lets a caller use another connection string, or a connection string
        /// name, while the static value stays unchanged.
        /// </summary>
        public WellaVoDbContext(string connectionString)
            : base(connectionString)
        {
        }

        /// <summary>
        /// The connection string of the signed-in user's database, "Not set" before login.
        /// </summary>
        public static string ConnectionString
        {
            get { return connectionString; }
            // Assigning a new value neither clears pools nor touches contexts already made.
            set { connectionString = value; }
        }

        /// <summary>
        /// Forgets the connection string and empties the connection pools, so no connection of
        /// the previous login is reused.
        /// </summary>
        public static void ClearConnectionString()
        {
            // ClearAllPools acts on every SqlClient pool in the process, not only this string's.
            // Idle connections close at once, and connections in use are discarded when they are
            // released.
            SqlConnection.ClearAllPools();
            connectionString = ConnectionStringNotSet;
        }

        public static string GetDatabaseFromConnectionString()
        {
            // This parses the static string, not any open connection. Initial Catalog and Database
            // are the same key to the builder, and the result is empty when neither appears.
            // Before login the value "Not set" is not in key=value form, so the builder throws
            // ArgumentException.
            return new SqlConnectionStringBuilder(ConnectionString).InitialCatalog;
        }

        /// <summary>
        /// An Azure AD guest's SQL user name looks like "jane_example.com#EXT#@tenant.onmicrosoft.com";
        /// its sign-in name is the part before "#EXT#" with the last "_" turned back into "@".
        /// </summary>
        public static string SqlUsernameToAADUsername(string sqlUsername)
        {
            // "#EXT#" is matched in any letter case; a name without it comes back unchanged.
            var i = sqlUsername.IndexOf("#EXT#", StringComparison.OrdinalIgnoreCase);
            if (i < 0)
            {
                return sqlUsername;
            }

            var name = sqlUsername.Substring(0, i);
            var at = name.LastIndexOf('_');
            // Without any underscore, the part before "#EXT#" is returned as it is.
            return at < 0 ? name : name.Substring(0, at) + "@" + name.Substring(at + 1);
        }

        /// <summary>
        /// Each set maps one entity type, and its table takes the type's name, not the property's.
        /// So EmployeeBookingDetails maps to the table EmployeeBookingDetail and FileCabinet to
        /// Filecabinet, given the convention removed in OnModelCreating.
        /// </summary>
        public virtual DbSet<AcademicTitles> AcademicTitles { get; set; }
        public virtual DbSet<Account> Account { get; set; }
        public virtual DbSet<AccountEntry> AccountEntry { get; set; }
        public virtual DbSet<ActionPermission> ActionPermission { get; set; }
        public virtual DbSet<ActivePriceListLinesDetail> ActivePriceListLinesDetail { get; set; }
        public virtual DbSet<AppUser> AppUser { get; set; }
        public virtual DbSet<BankHolidays> BankHolidays { get; set; }
        public virtual DbSet<Booking> Booking { get; set; }
        public virtual DbSet<BookingAttendee> BookingAttendee { get; set; }
        public virtual DbSet<BookingOfferLink> BookingOfferLink { get; set; }
        public virtual DbSet<CareGiverDetail> CareGiverDetail { get; set; }
        public virtual DbSet<CargoEquipment> CargoEquipment { get; set; }
        public virtual DbSet<CargoEquipmentUsage> CargoEquipmentUsage { get; set; }
        public virtual DbSet<CashDesk> CashDesk { get; set; }
        public virtual DbSet<CashDeskDetail> CashDeskDetail { get; set; }
        public virtual DbSet<CashDeskLink> CashDeskLink { get; set; }
        public virtual DbSet<CashDeskLocation> CashDeskLocation { get; set; }
        public virtual DbSet<CashDeskReceipt> CashDeskReceipt { get; set; }
        /// <summary>
        /// Category holds, among others, the note types that WarehouseGoodsNote.Booked resolves
        /// through NoteType.
        /// </summary>
        public virtual DbSet<Category> Category { get; set; }
        public virtual DbSet<ClassFieldsDescription> ClassFieldsDescription { get; set; }
        public virtual DbSet<ClassFieldsDescriptionDWFieldFilter> ClassFieldsDescriptionDWFieldFilter { get; set; }
        public virtual DbSet<ClassFieldsDescriptionDWFieldHeader> ClassFieldsDescriptionDWFieldHeader { get; set; }
        public virtual DbSet<ClassFieldsDescriptionDWFieldLink> ClassFieldsDescriptionDWFieldLink { get; set; }
        public virtual DbSet<CmrPolicy> CmrPolicy { get; set; }
        public virtual DbSet<Company> Company { get; set; }
        public virtual DbSet<CompanyAddress> CompanyAddress { get; set; }
        public virtual DbSet<CompanyAddressRoom> CompanyAddressRoom { get; set; }
        public virtual DbSet<CompanyApproach> CompanyApproach { get; set; }
        public virtual DbSet<CompanyBankAccount> CompanyBankAccount { get; set; }
        public virtual DbSet<CompanyContact> CompanyContact { get; set; }
        public virtual DbSet<CompanyDetail> CompanyDetail { get; set; }
        public virtual DbSet<CompanyFinance> CompanyFinance { get; set; }
        public virtual DbSet<CompanyServiceLink> CompanyServiceLink { get; set; }
        public virtual DbSet<Contract> Contract { get; set; }
        public virtual DbSet<ContractPosition> ContractPosition { get; set; }
        public virtual DbSet<Country> Country { get; set; }
        public virtual DbSet<CreditNote> CreditNote { get; set; }
        public virtual DbSet<CreditNoteLine> CreditNoteLine { get; set; }
        public virtual DbSet<Currency> Currency { get; set; }
        public virtual DbSet<CurrentSetup> CurrentSetup { get; set; }
        public virtual DbSet<CustomStatus> CustomStatus { get; set; }
        public virtual DbSet<CustomStatusDetail> CustomStatusDetail { get; set; }
        public virtual DbSet<CustomerToCompanyLink> CustomerToCompanyLink { get; set; }
        public virtual DbSet<DWGroupDbRoleLink> DWGroupDbRoleLink { get; set; }
        public virtual DbSet<DbRole> DbRole { get; set; }
        public virtual DbSet<DbRoleMapping> DbRoleMapping { get; set; }
        public virtual DbSet<DbUserLink> DbUserLink { get; set; }
        public virtual DbSet<DeviceLocationDetail> DeviceLocationDetail { get; set; }
        public virtual DbSet<DispoViewDetail> DispoViewDetail { get; set; }
        public virtual DbSet<DocumentNumberLink> DocumentNumberLink { get; set; }
        public virtual DbSet<DriverTransportDetail> DriverTransportDetail { get; set; }
        public virtual DbSet<Employee> Employee { get; set; }
        public virtual DbSet<EmployeeAddress> EmployeeAddress { get; set; }
        public virtual DbSet<EmployeeBookingDetail> EmployeeBookingDetails { get; set; }
        public virtual DbSet<EmployeeDetail> EmployeeDetail { get; set; }
        public virtual DbSet<EmployeeFinance> EmployeeFinance { get; set; }
        public virtual DbSet<EmployeeIdent> EmployeeIdent { get; set; }
        public virtual DbSet<EmployeeInsurance> EmployeeInsurance { get; set; }
        public virtual DbSet<EmployeeLeasing> EmployeeLeasing { get; set; }
        public virtual DbSet<EmployeeLeasingInvoiceLink> EmployeeLeasingInvoiceLink { get; set; }
        public virtual DbSet<EmployeeLeasingLine> EmployeeLeasingLine { get; set; }
        public virtual DbSet<EmployeePosition> EmployeePosition { get; set; }
        public virtual DbSet<ErrorLog> ErrorLog { get; set; }
        public virtual DbSet<ExcelImportLink> ExcelImportLink { get; set; }
        public virtual DbSet<ExcelImportMappingConstant> ExcelImportMappingConstant { get; set; }
        public virtual DbSet<ExcelImportTemplate> ExcelImportTemplate { get; set; }
        public virtual DbSet<Filecabinet> FileCabinet { get; set; }
        public virtual DbSet<FilecabinetUsage> FilecabinetUsage { get; set; }
        public virtual DbSet<FormAction> FormAction { get; set; }
        public virtual DbSet<IncomingInvoice> IncomingInvoice { get; set; }
        public virtual DbSet<IncomingInvoiceCostCenter> IncomingInvoiceCostCenter { get; set; }
        public virtual DbSet<IncomingInvoicePayments> IncomingInvoicePayments { get; set; }
        public virtual DbSet<Invoice> Invoice { get; set; }
        public virtual DbSet<InvoiceLine> InvoiceLine { get; set; }
        public virtual DbSet<InvoiceRecurrence> InvoiceRecurrence { get; set; }
        public virtual DbSet<Item> Item { get; set; }
        public virtual DbSet<ItemDetail> ItemDetail { get; set; }
        public virtual DbSet<ItemPriceListDetail> ItemPriceListDetail { get; set; }
        public virtual DbSet<ItemTagDiscountDetail> ItemTagDiscountDetail { get; set; }
        public virtual DbSet<ItemWarehouseCellLink> ItemWarehouseCellLink { get; set; }
        public virtual DbSet<Language> Language { get; set; }
        public virtual DbSet<LoadingPoint> LoadingPoint { get; set; }
        public virtual DbSet<LocationDataInfo> LocationDataInfo { get; set; }
        public virtual DbSet<MeasureUnit> MeasureUnit { get; set; }
        public virtual DbSet<Notification> Notification { get; set; }
        public virtual DbSet<NrSeries> NrSeries { get; set; }
        public virtual DbSet<NrSeriesEntity> NrSeriesEntity { get; set; }
        public virtual DbSet<NrSeriesLine> NrSeriesLine { get; set; }
        public virtual DbSet<NrSeriesLink> NrSeriesLink { get; set; }
        public virtual DbSet<NumberPlate> NumberPlate { get; set; }
        public virtual DbSet<NumberPlateDetail> NumberPlateDetail { get; set; }
        public virtual DbSet<NumberSeriesDetail> NumberSeriesDetail { get; set; }
        public virtual DbSet<Offer> Offer { get; set; }
        public virtual DbSet<OfferLine> OfferLine { get; set; }
        public virtual DbSet<Order> Order { get; set; }
        public virtual DbSet<OrderLine> OrderLine { get; set; }
        public virtual DbSet<Parcel> Parcel { get; set; }
        public virtual DbSet<ParcelDetail> ParcelDetail { get; set; }
        public virtual DbSet<ParcelLoadingPointsDetail> ParcelLoadingPointsDetail { get; set; }
        public virtual DbSet<Payment> Payment { get; set; }
        public virtual DbSet<PaymentDetail> PaymentDetail { get; set; }
        public virtual DbSet<PaymentLink> PaymentLink { get; set; }
        public virtual DbSet<PaymentTerms> PaymentTerms { get; set; }
        public virtual DbSet<Position> Position { get; set; }
        public virtual DbSet<PriceList> PriceList { get; set; }
        public virtual DbSet<PriceListLine> PriceListLine { get; set; }
        public virtual DbSet<ReminderLog> ReminderLog { get; set; }
        public virtual DbSet<Report> Report { get; set; }
        public virtual DbSet<ReportContext> ReportContext { get; set; }
        public virtual DbSet<ReportContextLink> ReportContextLink { get; set; }
        public virtual DbSet<Route> Route { get; set; }
        public virtual DbSet<RouteServiceLink> RouteServiceLink { get; set; }
        public virtual DbSet<School> School { get; set; }
        public virtual DbSet<ServiceRendered> ServiceRendered { get; set; }
        public virtual DbSet<ServiceRenderedDetail> ServiceRenderedDetail { get; set; }
        public virtual DbSet<ServiceRenderedServiceDetail> ServiceRenderedServiceDetail { get; set; }
        public virtual DbSet<Setup> Setup { get; set; }
        public virtual DbSet<Skill> Skill { get; set; }
        public virtual DbSet<SkillLink> SkillLink { get; set; }
        public virtual DbSet<SkillType> SkillType { get; set; }
        public virtual DbSet<StockTakeLineDetail> StockTakeLineDetail { get; set; }
        public virtual DbSet<StockTakeSheet> StockTakeSheet { get; set; }
        public virtual DbSet<StockTakeSheetLine> StockTakeSheetLine { get; set; }
        public virtual DbSet<Subhaulier> Subhaulier { get; set; }
        public virtual DbSet<Subscription> Subscription { get; set; }
        public virtual DbSet<SubscriptionInvoiceLink> SubscriptionInvoiceLink { get; set; }
        public virtual DbSet<SubscriptionLine> SubscriptionLine { get; set; }
        public virtual DbSet<SubscriptionLineTemplate> SubscriptionLineTemplate { get; set; }
        public virtual DbSet<SubscriptionTemplate> SubscriptionTemplate { get; set; }
        public virtual DbSet<SubscriptionTemplateDetail> SubscriptionTemplateDetail { get; set; }
        public virtual DbSet<Tag> Tag { get; set; }
        public virtual DbSet<TagDiscountLink> TagDiscountLink { get; set; }
        public virtual DbSet<TagLink> TagLink { get; set; }
        public virtual DbSet<TagType> TagType { get; set; }
        public virtual DbSet<TelematicsDeviceInfo> TelematicsDeviceInfo { get; set; }
        public virtual DbSet<TelematicsServicesCategory> TelematicsServicesCategory { get; set; }
        public virtual DbSet<TelematicsServicesSetting> TelematicsServicesSetting { get; set; }
        public virtual DbSet<Themes> Themes { get; set; }
        public virtual DbSet<TimeZone> TimeZone { get; set; }
        public virtual DbSet<TrailersWithoutLink> TrailersWithoutLink { get; set; }
        public virtual DbSet<Transport> Transport { get; set; }
        public virtual DbSet<TransportRoute> TransportRoute { get; set; }
        public virtual DbSet<UserPermission> UserPermission { get; set; }
        public virtual DbSet<VatRate> VatRate { get; set; }
        public virtual DbSet<VatRateDetail> VatRateDetail { get; set; }
        public virtual DbSet<Vehicle> Vehicle { get; set; }
        public virtual DbSet<VehicleBrand> VehicleBrand { get; set; }
        public virtual DbSet<VehicleDetail> VehicleDetail { get; set; }
        public virtual DbSet<VehicleEmissionClass> VehicleEmissionClass { get; set; }
        public virtual DbSet<VehicleEquipment> VehicleEquipment { get; set; }
        public virtual DbSet<VehicleFinance> VehicleFinance { get; set; }
        public virtual DbSet<VehicleInfoDetail> VehicleInfoDetail { get; set; }
        public virtual DbSet<VehicleInsurance> VehicleInsurance { get; set; }
        public virtual DbSet<VehicleMedia> VehicleMedia { get; set; }
        public virtual DbSet<VehicleModel> VehicleModel { get; set; }
        public virtual DbSet<VehicleNumberPlate> VehicleNumberPlate { get; set; }
        public virtual DbSet<VehicleRent> VehicleRent { get; set; }
        public virtual DbSet<VehicleSale> VehicleSale { get; set; }
        public virtual DbSet<VehicleService> VehicleService { get; set; }
        public virtual DbSet<VehicleServiceLine> VehicleServiceLine { get; set; }
        public virtual DbSet<VehicleSetting> VehicleSetting { get; set; }
        public virtual DbSet<VehicleType> VehicleType { get; set; }
        public virtual DbSet<Warehouse> Warehouse { get; set; }
        public virtual DbSet<WarehouseCell> WarehouseCell { get; set; }
        public virtual DbSet<WarehouseGoodsNote> WarehouseGoodsNote { get; set; }
        public virtual DbSet<WarehouseGoodsNoteLine> WarehouseGoodsNoteLine { get; set; }
        /// <summary>
        /// Booked adds to this set and Cancel flags its rows; both match the rows by GoodsNoteId.
        /// </summary>
        public virtual DbSet<WarehouseLedger> WarehouseLedger { get; set; }
        public virtual DbSet<WorkTime> WorkTime { get; set; }

        /// <summary>
        /// The tables carry the singular names of their entities (Setup, DbUserLink, Company), as
        /// the SQL that the code sends names them.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Without this, Entity Framework would look for tables such as Companies and Setups.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
        }

        public string GetDatabaseName()
        {
            // This reads the database named by this context's own connection, which a
            // SqlConnection reports from its connection string even while closed. Unlike
            // GetDatabaseFromConnectionString, it does not depend on the static value.
            return this.Database.Connection.Database;
        }

        /// <summary>
        /// The login name under which this connection runs on the server.
        /// </summary>
        public string GetUserName()
        {
            // SUSER_SNAME() with no argument returns the login of the current security context.
            // The call opens the connection and makes one round trip, and Single fails unless
            // exactly one row comes back.
            return this.Database.SqlQuery<string>("SELECT SUSER_SNAME()").Single();
        }

        /// <summary>
        /// The company that owns this database: its id stands in the setup entry "CompanyId".
        /// </summary>
        public Company GetCurrentCompany()
        {
            // Single throws when there is no "CompanyId" entry, or more than one.
            var setup = this.Setup.Single(x => x.Name == "CompanyId");
            // int.Parse throws when Value is null or is not an integer, so the entry must hold the
            // id as digits.
            var companyId = int.Parse(setup.Value);
            // Single throws when no company has that id.
            return this.Company.Single(x => x.Id == companyId);
        }

        public Currency GetMasterCompanyCurrency()
        {
            var company = this.GetCurrentCompany();
            // GetCurrentCompany is reused, so its exceptions pass through. FirstOrDefault returns
            // null when the company has no finance row; when there are several, the database picks
            // which one, since no order is given.
            return this.CompanyFinance.Where(x => x.CompanyId == company.Id).Select(x => x.Currency).FirstOrDefault();
        }

        /// <summary>
        /// The employee linked to the signed-in login, null when the login has none.
        /// </summary>
        public Employee GetCurrentEmployee()
        {
            // The name is fetched into a local first because LINQ to Entities cannot translate a
            // call to GetUserName inside the query; the local goes in as a parameter.
            var userName = this.GetUserName();
            // When several links share the login, FirstOrDefault returns the employee of whichever
            // row comes first.
            return this.DbUserLink.Where(x => x.Username == userName).Select(x => x.Employee).FirstOrDefault();
        }

        /// <summary>
        /// The image stored in the setup entry "CompanyLogo", or null when none is stored.
        /// </summary>
        public Stream GetCompanyLogo()
        {
            var logo = this.Setup.FirstOrDefault(x => x.Name == "CompanyLogo");
            // The null-conditional test covers both a missing entry and an entry without bytes;
            // the caller owns the returned stream and disposes it.
            return logo?.BlobValue == null ? null : new MemoryStream(logo.BlobValue);
        }

        /// <summary>
        /// The ids of the price lists that are active today.
        /// </summary>
        public List<int> ActivePriceListsId()
        {
            // Today's date is evaluated once on this machine and sent as a parameter, so the
            // comparison uses the local date at midnight.
            var today = DateTime.Today;
            // Both bounds are inclusive and a null bound is open. With today the 10th, a list
            // running from the 10th to the 10th counts, and one ending on the 9th does not. An
            // inactive list never counts, whatever its dates.
            return this.PriceList.Where(x => x.IsActive && (x.FromDate == null || x.FromDate <= today) && (x.ThruDate == null || x.ThruDate >= today)).Select(x => x.Id).ToList();
        }

        /// <summary>
        /// True when one of the user's roles allows the command of the form in the module.
        /// </summary>
        public bool HasPermission(string moduleName, string formName, string commandName, string userName)
        {
            // The role ids are not fetched yet: roleIds stays a query and becomes a subquery of
            // the one below, so the whole check is a single database call.
            var roleIds = this.DbRoleMapping.Where(r => r.UserName == userName).Select(r => r.RoleId);
            // One allowing row for any of the user's roles is enough, and a row with IsAllowed
            // false for another role does not block it. No matching action, or no roles for
            // userName, gives false. userName comes from the caller, not from GetUserName.
            return (from permission in this.ActionPermission
                    join action in this.FormAction on permission.ActionId equals action.Id
                    where roleIds.Contains(permission.RoleId) && permission.IsAllowed
                        && action.ModuleName == moduleName && action.FormName == formName && action.ActionName == commandName
                    select permission).Any();
        }
    }
}
