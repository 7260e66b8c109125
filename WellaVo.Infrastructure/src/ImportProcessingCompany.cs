using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Text;
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Data.NumberSeries;
using Telerik.Windows;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Telerik.Windows.Documents.Spreadsheet.Utilities;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Imports company rows from a spreadsheet: each row is matched to an existing Company or
    /// becomes a new one, together with its address, contact and finance records, and the new
    /// entities are queued in the context. Row errors and skipped rows are collected in ErrorList
    /// and SkippedRows from the base class.
    /// </summary>
    public class ImportProcessingCompany : ImportProcessingBase
    {
        /// <summary>
        /// Localized label loaded once per type and used to build each column's DisplayText in
        /// GetPropertyInfoByTemplateType.
        /// </summary>
        private static readonly string lengthText = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Length");
        /// <summary>
        /// Copies MaxLength limits from the entity types of the chosen template onto the matching
        /// columns. For example, a column whose ConstantName equals a property marked
        /// [MaxLength(50)] gets MaxLenght 50 and DisplayText "&lt;DisplayName&gt; -
        /// &lt;lengthText&gt;: 50".
        /// </summary>
        public static void GetPropertyInfoByTemplateType(int templateTypeId, ObservableCollection<ExcelImportMappingConstant> allColumns)
        {
            // Stays null for any template id other than company or goods, so the method returns at
            // the null check without changing any column.
            List<PropertyInfo> infoAll = null;
            if (templateTypeId == EnumConstants.CompanyTemplateType.Id)
            {

                // Only properties that carry MaxLengthAttribute are kept, so every later match is
                // known to have a length limit.
                infoAll = typeof(Company).GetProperties()
                    .Where(x => x.Name != "ModifyUser" && x.GetCustomAttributes<MaxLengthAttribute>().Count() > 0)
                    .ToList();
                // Name and ModifyUser are left out of the address properties, so a Name column
                // takes its limit from Company.
                var infoAddress = typeof(CompanyAddress).GetProperties()
                    .Where(x => x.Name != "Name" && x.Name != "ModifyUser" && x.GetCustomAttributes<MaxLengthAttribute>().Count() > 0)
                    .ToList();
                // Contact properties whose names already appear on the address are dropped, so a
                // shared name takes the address limit rather than the contact one.
                var infoContact = typeof(CompanyContact).GetProperties()
                    .Where(x => x.Name != "Name" && x.Name != "ModifyUser" && !infoAddress.Any(y => y.Name == x.Name) && x.GetCustomAttributes<MaxLengthAttribute>().Count() > 0)
                    .ToList();

                if (infoAddress.Count > 0)
                {
                    infoAll.AddRange(infoAddress);
                }
                if (infoContact.Count > 0)
                {
                    infoAll.AddRange(infoContact);
                }

            }
            else if (templateTypeId == EnumConstants.GoodsTemplateType.Id)
            {
                infoAll = typeof(Item).GetProperties()
                    .Where(x => x.Name != "ModifyUser" && x.GetCustomAttributes<MaxLengthAttribute>().Count() > 0)
                    .ToList();
                // Price list line properties that share a name with an Item property are dropped,
                // so Item limits take precedence.
                var infoItemPrices = typeof(PriceListLine).GetProperties()
                    .Where(x => x.Name != "Name" && x.Name != "ModifyUser" && !infoAll.Any(y => y.Name == x.Name) && x.GetCustomAttributes<MaxLengthAttribute>().Count() > 0)
                    .ToList();
                if(infoItemPrices.Count>0)
                {
                    infoAll.AddRange(infoItemPrices);
                }
            }
            
            if (infoAll == null)
                    return;
            // Every column is checked against the combined list with a case-sensitive comparison.
            // The first match wins in list order: main entity first, then the added types. Columns
            // with no match keep their current values.
            for (var i = 0; i< allColumns.Count; i++)
            {
                var selectedProperty = infoAll.FirstOrDefault(x => string.Compare(x.Name, allColumns[i].ConstantName) == 0);
                if (selectedProperty != null)
                {
                    // The attribute is present here because the list was filtered on
                    // MaxLengthAttribute.
                    var attribute = selectedProperty.GetCustomAttribute<MaxLengthAttribute>();
                    allColumns[i].MaxLenght = attribute.Length;
                    allColumns[i].DisplayText = $"{allColumns[i].DisplayName} - {lengthText}: {attribute.Length}";
                }
            }
        }
        /// <summary>
        /// Walks the data rows and finds or creates a company, address, contact and finance record
        /// for each. It fills mapped columns, validates the entities and at the end adds only the
        /// new ones to the context sets; nothing is saved here.
        /// </summary>
        public override void ImportData(ImportProcessingParameter parameters)
        {
           
            // On cancel or an empty template nothing runs, and SkippedRows and ErrorList keep
            // whatever they held before.
            if(parameters.ImportBehavior == ImportBehavior.Cancel || parameters.CompanyImportTemplate == ImportCompanyTypeEnum.Empty)
            {
                return;
            }
            SkippedRows = new List<int>();
            var context = parameters.WellaVoContext;
            ErrorList = new List<ErrorInfo>();
            var createCompanies = new List<Company>();
            var createCompanyAddresses = new List<CompanyAddress>();
            var createCompanyContacts = new List<CompanyContact>();
            var createCompanyFinances = new List<CompanyFinance>();
            // A DbLink.ColumnIndex of 0 means the constant is not mapped to a sheet column; only
            // mapped constants are processed.
            var allConstantsUsed = parameters.AllColumnConstants.Where(x => x.DbLink.ColumnIndex > 0).ToList();
            // Single throws unless exactly one mapped constant is named Name, so a mapped Name
            // column is required.
            var requiredConstant = allConstantsUsed.Single(x => string.Compare(x.ConstantName, "Name", true) == 0);
            var firstNameConstant = parameters.AllColumnConstants.SingleOrDefault(x=> string.Compare(x.ConstantName, "FirstName", true) == 0);
            var lastNameConstant = parameters.AllColumnConstants.SingleOrDefault(x => string.Compare(x.ConstantName, "LastName", true) == 0);
            var clientNoConstant = parameters.AllColumnConstants.SingleOrDefault(x => string.Compare(x.ConstantName, "ClientNo", true) == 0);
            var rfidConstant = parameters.AllColumnConstants.SingleOrDefault(x => string.Compare(x.ConstantName, "RfId", true) == 0);
            // These identity columns are read explicitly for every row and removed from the
            // generic loop below, so SetProperty never assigns them.
            var columnsForSearch = new List<string> { requiredConstant.ConstantName, clientNoConstant.ConstantName };

            if (firstNameConstant.ColumnIndex>0)
                columnsForSearch.Add(firstNameConstant.ConstantName);

            if (lastNameConstant.ColumnIndex > 0)
                columnsForSearch.Add(lastNameConstant.ConstantName);

            if (rfidConstant.ColumnIndex > 0)
                columnsForSearch.Add(rfidConstant.ConstantName);
            var allConstantsForProccessing = allConstantsUsed.Where(x => !columnsForSearch.Contains(x.ConstantName)).ToList();
            var allPropertiesCompany = typeof(Company).GetProperties();
            var allPropertiesCompanyAddress = typeof(CompanyAddress).GetProperties();
            var allPropertiesCompanyContact = typeof(CompanyContact).GetProperties();
            // DataStartRowIndex is 1-based and sheet rows are 0-based, hence the minus one; column
            // indexes are shifted the same way below.
            for (var currentRow = parameters.Template.DataStartRowIndex - 1; currentRow < parameters.Sheet.UsedCellRange.RowCount; ++currentRow)
            {
                // Counts empty values across the row; the total is compared with the number of
                // mapped columns to recognise a blank row.
                int countAttributes = 0;
                var clientNoGenerated = false;
                string lastName = null;
                string firstName = null;
                string name = null;
                string rfid = null;
                // An empty or error cell leaves name null, which is handled further down.
                if (parameters.Sheet.Cells[currentRow, requiredConstant.ColumnIndex - 1].GetValue().Value.ValueType != CellValueType.Empty && parameters.Sheet.Cells[currentRow, requiredConstant.ColumnIndex - 1].GetValue().Value.ValueType != CellValueType.Error)
                {
                    name = parameters.Sheet.Cells[currentRow, requiredConstant.ColumnIndex - 1].GetValue().Value.RawValue;
                }
                var clientNo = parameters.Sheet.Cells[currentRow, clientNoConstant.ColumnIndex - 1].GetValue().Value.RawValue;
                if (rfidConstant.ColumnIndex>0)
                {
                    rfid = parameters.Sheet.Cells[currentRow, rfidConstant.ColumnIndex - 1].GetValue().Value.RawValue;
                }
                CountEmptyValues(rfid, ref countAttributes);
                CountEmptyValues(clientNo, ref countAttributes);
                if (firstNameConstant.ColumnIndex > 0)
                {
                    firstName = parameters.Sheet.Cells[currentRow, firstNameConstant.ColumnIndex - 1].GetValue().Value.RawValue;
                    CountEmptyValues(firstName, ref countAttributes);
                }
                if (lastNameConstant.ColumnIndex > 0)
                {
                    lastName = parameters.Sheet.Cells[currentRow, lastNameConstant.ColumnIndex - 1].GetValue().Value.RawValue;
                    CountEmptyValues(lastName, ref countAttributes);
                }
                //добавим проверку ClientNo
                if(string.IsNullOrWhiteSpace(clientNo))
                {
                    // A generated number is flagged so FindCompany does not search by it and the
                    // row creates a new company instead.
                    clientNo = GetNewClientNo();
                    clientNoGenerated = true;
                }
                Company newCompany = null;
                CompanyContact newCompanyContact = null;
                CompanyAddress newCompanyAddress = null;
                CompanyFinance newCompanyFinance = null;
                //если имя не задано и тип не содержит сочетание fName + lName, отметим ошибку
                if(string.IsNullOrWhiteSpace(name) && parameters.CompanyImportTemplate != ImportCompanyTypeEnum.CompanyCareGiver && parameters.CompanyImportTemplate != ImportCompanyTypeEnum.CompanyCareRecipientWithEmployeeId)
                {
                    AddError(currentRow, requiredConstant, ErrorType.MissingData);
                }
                //если тип "person", создадим/найдем сочетание FullName
                else if (parameters.CompanyImportTemplate == ImportCompanyTypeEnum.CompanyCareRecipientWithEmployeeId || parameters.CompanyImportTemplate == ImportCompanyTypeEnum.CompanyCareGiver)
                {
                    var fullNameSb = new StringBuilder();

                    if (!string.IsNullOrWhiteSpace(firstName))
                    {
                        fullNameSb.Append(firstName);
                    }
                    if(!string.IsNullOrWhiteSpace(lastName))
                    {
                        var divider = fullNameSb.Length == 0 ? string.Empty : " ";
                        fullNameSb.AppendFormat("{0}{1}", divider, lastName);
                    }
                    if (fullNameSb.Length>0)
                    {
                        name = fullNameSb.ToString();
                    }
                }
                //если имя не задано, имя по умолчанию
                if (name== null || name.Length==0)
                {
                    name = DefaultString;
                }
                CountEmptyValues(name, ref countAttributes);
                if (!string.IsNullOrWhiteSpace(name))
                {
                    // An existing company is looked up first; a new one with its own address and
                    // contact is created only if none matches.
                    newCompany = FindCompany(parameters.CompanyImportTemplate, clientNoGenerated, context, clientNo, rfid);
                    if (newCompany == null)
                    {
                        newCompany = CreateCompany(parameters.CompanyImportTemplate);
                        newCompany.ClientNo = clientNo;
                        newCompanyAddress = CreateAddress(newCompany);
                        newCompanyContact = CreateContact(newCompany);

                    }
                    else
                    {
                        // For an existing company, the role flags are aligned with the template,
                        // and its current address (no ThruDate) and company-info contact are
                        // loaded. SingleOrDefault throws if more than one record qualifies.
                        SetCompanySettings(parameters, newCompany);
                        newCompanyAddress = context.CompanyAddress.SingleOrDefault(x => x.CompanyId == newCompany.Id && x.ThruDate == null);
                        newCompanyContact = context.CompanyContact.SingleOrDefault(x => x.CompanyId == newCompany.Id && x.IsCompanyContactInfo);
                        if (newCompanyAddress == null)
                            newCompanyAddress = CreateAddress(newCompany);
                        if (newCompanyContact == null)
                            newCompanyContact = CreateContact(newCompany);
                    }
                }
                else
                {
                    // This branch, reached with a whitespace-only name, creates a company without
                    // a lookup and without assigning ClientNo.
                    newCompany = CreateCompany(parameters.CompanyImportTemplate);
                    newCompanyAddress = CreateAddress(newCompany);
                    newCompanyContact = CreateContact(newCompany);
                }
                // The name from the sheet overwrites the stored name of an existing company.
                newCompany.Name = name;
                // RfId is written only for new care recipients; existing companies keep their
                // stored value.
                if (newCompany.IsCareRecipient && newCompany.Id < 1 && !string.IsNullOrWhiteSpace(rfid))
                {
                    newCompany.RfId = rfid;
                }
                // Each remaining column goes to the first entity that has a property with exactly
                // that name, checked in the order Company, address, contact. Columns matching none
                // of them are ignored.
                foreach (var column in allConstantsForProccessing)
                {
                    var value = GetValue(parameters.Sheet, currentRow, column.ColumnIndex - 1);
                    CountEmptyValues(value.Item1, ref countAttributes);
                    try
                    {
                        if(allPropertiesCompany.Any(x => string.Compare(x.Name, column.ConstantName) == 0))
                        {
                            SetProperty(column, newCompany, value, allPropertiesCompany, context, currentRow);
                        }
                        else if(allPropertiesCompanyAddress.Any(x => string.Compare(x.Name, column.ConstantName) == 0))
                        {
                            SetProperty(column, newCompanyAddress, value, allPropertiesCompanyAddress, context, currentRow);
                        }
                        else if(allPropertiesCompanyContact.Any(x => string.Compare(x.Name, column.ConstantName) == 0))
                        {
                            SetProperty(column, newCompanyContact, value, allPropertiesCompanyContact, context, currentRow);
                        }
                    }
                    catch (Exception ex)
                    {
                        AddError(currentRow, column, ErrorType.WrongDataType, ex.Message);
                    }
                }
                // For this template the contact is flagged as the main contact instead of the
                // company contact info.
                if(parameters.CompanyImportTemplate == ImportCompanyTypeEnum.CompanyCareRecipientWithEmployeeId)
                {
                    newCompanyContact.IsCompanyContactInfo = false;
                    newCompanyContact.IsMainContact = true;
                }
                //только если хоть какой то атрибут был прочитан
                if (countAttributes != allConstantsUsed.Count)
                {
                    // For an existing company this returns its current finance record or null; for
                    // a new company it builds a fresh one.
                    newCompanyFinance = CreateFinance(newCompany, context);
                    // An invalid company skips the rest of the row, and the 1-based sheet row
                    // number is recorded.
                    if (!IsEntityValid(context, newCompany))
                    {
                        SkippedRows.Add(currentRow + 1);
                        continue;
                    }
                    if(newCompany.Id==0)
                    {
                       createCompanies.Add(newCompany);
                    }
                    // A new or unnamed address takes the company name before it is validated.
                    if(string.IsNullOrEmpty(newCompanyAddress.Name))
                    {
                        newCompanyAddress.Name = name;
                    }
                    var companyAddressIsValid = IsEntityValid(context, newCompanyAddress);
                    // A new address is queued only if it validates; an invalid one is dropped
                    // while the company itself is still added.
                    if (newCompanyAddress.Id == 0 & companyAddressIsValid)
                    {
                        createCompanyAddresses.Add(newCompanyAddress);
                    }
                    // Empty contact names fall back to the sheet's first or last name, or to the
                    // company name.
                    if (string.IsNullOrEmpty(newCompanyContact.FirstName))
                    {
                        newCompanyContact.FirstName = !string.IsNullOrWhiteSpace(firstName) ? firstName : name;
                    }
                    if (string.IsNullOrEmpty(newCompanyContact.LastName))
                    {
                        newCompanyContact.LastName = !string.IsNullOrWhiteSpace(lastName) ? lastName : name;
                    }
                    var companyContactIsValid = IsEntityValid(context, newCompanyContact);
                    if (newCompanyContact.Id == 0 & companyContactIsValid)
                    {
                        createCompanyContacts.Add(newCompanyContact);
                    }
                    // finance is null when an existing company has no current finance record.
                    if (newCompanyFinance != null && newCompanyFinance.Id == 0)
                    {
                        createCompanyFinances.Add(newCompanyFinance);
                    }
                }
               
            }
            // New entities are added to the context in one batch per set after all rows have been
            // processed.
            if (createCompanies.Count > 0)
            {
                context.Company.AddRange(createCompanies);
            }
            if (createCompanyAddresses.Count > 0)
            {
                context.CompanyAddress.AddRange(createCompanyAddresses);
            }
            if (createCompanyContacts.Count > 0)
            {
                context.CompanyContact.AddRange(createCompanyContacts);
            }
            if (createCompanyFinances.Count > 0)
            {
                context.CompanyFinance.AddRange(createCompanyFinances);
            }
        }

        /// <summary>
        /// Makes the role flags of an existing company match the import template, and writes them
        /// only when they differ. The organisation template leaves the flags unchanged.
        /// </summary>
        private void SetCompanySettings(ImportProcessingParameter parameters, Company newCompany)
        {
            switch (parameters.CompanyImportTemplate)
            {
                case ImportCompanyTypeEnum.Company:
                    if (newCompany.IsOrganisation || newCompany.IsCareGiver || newCompany.IsCareRecipient)
                    {
                        newCompany.IsOrganisation = false;
                        newCompany.IsCareGiver = false;
                        newCompany.IsCareRecipient = false;
                    }
                    break;
                case ImportCompanyTypeEnum.CompanyCareGiver:
                    if (newCompany.IsOrganisation || !newCompany.IsCareGiver || newCompany.IsCareRecipient)
                    {
                        newCompany.IsOrganisation = false;
                        newCompany.IsCareGiver = true;
                        newCompany.IsCareRecipient = false;
                    }
                    break;
                case ImportCompanyTypeEnum.CompanyCareRecipientWithEmployeeId:
                    if (newCompany.IsOrganisation || newCompany.IsCareGiver || !newCompany.IsCareRecipient)
                    {
                        newCompany.IsOrganisation = false;
                        newCompany.IsCareGiver = false;
                        newCompany.IsCareRecipient = true;
                    }
                    break;
                case ImportCompanyTypeEnum.CompanyOrganisation:
                    break;
                default:
                    if (!newCompany.IsOrganisation || newCompany.IsCareGiver || newCompany.IsCareRecipient)
                    {
                        newCompany.IsOrganisation = true;
                        newCompany.IsCareGiver = false;
                        newCompany.IsCareRecipient = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// New companies start active and available; the plain company template sets no role flag.
        /// </summary>
        private Company CreateCompany(ImportCompanyTypeEnum type)
        {
            Company newCompany = new Company() { IsActive = true, IsAvailable = true };
            switch (type)
            {
                case ImportCompanyTypeEnum.CompanyCareGiver:
                    newCompany.IsCareGiver = true;
                    break;
                case ImportCompanyTypeEnum.CompanyCareRecipientWithEmployeeId:
                    newCompany.IsCareRecipient = true;
                    break;
                case ImportCompanyTypeEnum.CompanyOrganisation:
                    newCompany.IsOrganisation = true;
                    break;
            }
            return newCompany;
        }

        /// <summary>
        /// The contact is linked through the navigation property because the new company has no Id
        /// yet.
        /// </summary>
        private CompanyContact CreateContact(Company newCompany)
        {
            return new CompanyContact { Company = newCompany, IsCompanyContactInfo = true, IsActive = true };
        }

        private CompanyAddress CreateAddress(Company newCompany)
        {
            // New addresses are valid from today, marked primary and shipping, and start with zero
            // coordinates.
            var newCompanyAddress = new CompanyAddress { FromDate = DateTime.Today, IsPrimaryAddress = true, IsShippingAddress = true, Company = newCompany };
            newCompanyAddress.Latitude = 0;
            newCompanyAddress.Longitude = 0;
            return newCompanyAddress;
        }

        /// <summary>
        /// Returns the current finance record (no ThruDate) of an existing company, or null if it
        /// has none, and never creates one for it. For a new company it builds a EUR finance
        /// record. The EUR currency must exist, because its Id is read directly.
        /// </summary>
        private CompanyFinance CreateFinance(Company newCompany, WellaVoDbContext context)
        {
            if (newCompany != null && newCompany.Id != 0)
            {
                var financeData = context.CompanyFinance.SingleOrDefault(x => x.ThruDate == null && x.CompanyId == newCompany.Id);
                return financeData;
            }
            else
            {
                var euro = context.Currency.SingleOrDefault(x => string.Compare(x.Code, "EUR", true) == 0);
                var companyFinance = new CompanyFinance
                {
                    Company = newCompany,
                    CompanyId = newCompany.Id,
                    Currency = euro,
                    CurrencyId = euro.Id,
                    InvoiceDeliveryMethod = 10,
                    FromDate = DateTime.Today
                };
                // Client and care recipient companies draw a debitor number, and care giver and
                // supplier companies draw a creditor number. A company with roles from both groups
                // gets both numbers.
                if (newCompany.IsClient || newCompany.IsCareRecipient)
                {
                    companyFinance.DebitorNo = NumberSeriesDatabaseHelper.GetNumberSeries(true, false, context, "DebitorNo", true);
                }
                if (newCompany.IsCareGiver || newCompany.IsSupplier)
                {
                    companyFinance.CreditorNo = NumberSeriesDatabaseHelper.GetNumberSeries(true, false, context, "CreditorNo", true);
                }
                return companyFinance;
            }
        }

        /// <summary>
        /// Builds a random number from a new Guid: ToUInt32 reads the first four of the eight bytes
        /// taken, giving a value from 0 to 4294967295, returned as decimal text.
        /// </summary>
        private string GetNewClientNo()
        {
            uint number = BitConverter.ToUInt32(Guid.NewGuid().ToByteArray().Take(8).ToArray(), 0);
            return number.ToString();
        }

        /// <summary>
        /// Runs the context's validation for the entity and returns only whether it passed; the
        /// individual errors are not kept.
        /// </summary>
        private bool IsEntityValid(WellaVoDbContext context, EntityBase validatedObject)
        {
            var validationObject = context.Entry(validatedObject);
            bool validationResult = validationObject.GetValidationResult().IsValid;
            return validationResult;
        }
        /// <summary>
        /// Care recipients with an RfId are matched by ClientNo or RfId, both compared
        /// case-insensitively. Other rows are matched by ClientNo only when it came from the sheet.
        /// SingleOrDefault throws if several companies match, for example when ClientNo matches one
        /// company and RfId another.
        /// </summary>
        private Company FindCompany(ImportCompanyTypeEnum companyImportTemplate, bool isClientNoGenerated, WellaVoDbContext context, string clientNo, string rfid)
        {
            Company data = null;
            if (!string.IsNullOrWhiteSpace(rfid) && companyImportTemplate == ImportCompanyTypeEnum.CompanyCareRecipientWithEmployeeId)
            {
                data = context.Company.SingleOrDefault(x => string.Compare(x.ClientNo, clientNo, true) == 0 || string.Compare(x.RfId, rfid, true) == 0); 
            }
            else if (!isClientNoGenerated)
            {
                data = context.Company.SingleOrDefault(x => string.Compare(x.ClientNo, clientNo, true) == 0);
            }
            return data;

        }

    }
}
