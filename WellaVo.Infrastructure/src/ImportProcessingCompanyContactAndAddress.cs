/*
 * Imports company contacts, and the addresses they carry, from worksheet rows. ImportData walks
 * the data rows and finds the owning company either from parameters.CompanyId or by client number
 * or company name. It skips a row whose contact name already exists for that company; otherwise it
 * fills a new CompanyContact through SetProperty from the remaining mapped columns. When the
 * contact has a full address, a matching stored CompanyAddress is reused or a new one is built
 * from the contact's fields. New contacts and addresses are only added to the context after the
 * loop, nothing here saves them, and skipped rows go to SkippedRows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using WellaVo.Data.DatabaseUtilities;
using WellaVo.Data.Models;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace WellaVo.Infrastructure
{
    public class ImportProcessingCompanyContactAndAddress : ImportProcessingBase
    {
        public override void ImportData(ImportProcessingParameter parameters)
        {
            // Cancel ends the import before any row is read or anything is added to the context.
            if (parameters.ImportBehavior == ImportBehavior.Cancel)
            {
                return;
            }

            var compAddressPropertiesInfo = typeof(CompanyAddress).GetProperties();
            var compContactPropertiesInfo = typeof(CompanyContact).GetProperties();

            // The name, client number and company name columns are found by constant name,
            // ignoring case, and handled separately. Every other mapped column goes through
            // SetProperty.
            var firstNameColumn = parameters.AllColumnConstants.SingleOrDefault(x => string.Compare(x.ConstantName, "FirstName", true) == 0);

            var lastNameColumn = parameters.AllColumnConstants.SingleOrDefault(x => string.Compare(x.ConstantName, "LastName", true) == 0);

            var clientNoColumn = parameters.AllColumnConstants.SingleOrDefault(x => string.Compare(x.ConstantName, "ClientNo", true) == 0);

            var companyNameColumn = parameters.AllColumnConstants.SingleOrDefault(x => string.Compare(x.ConstantName, "CompanyName", true) == 0);

            List<ExcelImportLinkVM> allExceptFirstLastNameAndCompanyColumns = parameters.AllColumnConstants
              .Where(x => x != firstNameColumn && x != lastNameColumn && x != clientNoColumn && x != companyNameColumn).ToList();

            List<CompanyContact> companyContactsToCreate = new List<CompanyContact>();
            List<CompanyAddress> companyAddresessToCreate = new List<CompanyAddress>();
            Exception previousException = null;
            // DataStartRowIndex is one-based and i is zero-based, so a value of 2 starts at the
            // sheet's second row.
            for (int i = parameters.Template.DataStartRowIndex - 1; i < parameters.Sheet.UsedCellRange.RowCount; i++)
            {
                string firstName = null;
                string lastName = null;
                string clientNo = null;
                string companyName = null;
                // A ColumnIndex of 0 means the column is not mapped. Mapped indices are one-based,
                // hence the -1 when reading the cell.
                if (clientNoColumn.ColumnIndex > 0)
                {
                    clientNo = parameters.Sheet.Cells[i, clientNoColumn.ColumnIndex - 1].GetValue().Value.RawValue;
                }

                if (companyNameColumn.ColumnIndex > 0)
                {
                    companyName = parameters.Sheet.Cells[i, companyNameColumn.ColumnIndex - 1].GetValue().Value.RawValue;
                }

                // A row with neither client number nor company name is skipped only when no fixed
                // company is given; with CompanyId set, the row is still imported.
                if (string.IsNullOrEmpty(clientNo) && string.IsNullOrEmpty(companyName))
                {
                    if (parameters.CompanyId == null)
                    {
                        this.SkippedRows.Add(i);
                        continue;
                    }
                }

                Company company = null;
                try
                {
                    if (parameters.CompanyId != null)
                    {
                        company = parameters.WellaVoContext.Company.SingleOrDefault(x => x.Id == parameters.CompanyId);
                    }
                    else
                    {
                        // Matches by client number or by name, ignoring case. If several companies
                        // match, SingleOrDefault throws and the catch below skips the row.
                        company = parameters.WellaVoContext.Company.SingleOrDefault(x => string.Compare(x.ClientNo, clientNo, true) == 0 || string.Compare(x.Name, companyName, true) == 0);
                    }
                }
                catch (Exception ex)
                {
                    this.SkippedRows.Add(i);
                    // An exception is logged only when its message differs from the last logged
                    // one. A repeated failure is therefore not logged again until a failure with a
                    // different message occurs.
                    if (previousException == null || string.Compare(previousException.Message, ex.Message, true) != 0)
                    {
                        ErrorLogger.PersistError(ex, $"Client No: {clientNo}; Company name: {companyName}; Company Id: {parameters.CompanyId}");
                        previousException = ex;
                    }

                    continue;
                }

                // A row whose company cannot be found is skipped without an ErrorList entry.
                if (company == null)
                {
                    this.SkippedRows.Add(i);
                    continue;
                }
                else
                {
                    CompanyContact contact = new CompanyContact();
                    if (firstNameColumn.ColumnIndex > 0)
                    {
                        firstName = parameters.Sheet.Cells[i, firstNameColumn.ColumnIndex - 1].GetValue().Value.RawValue;
                    }

                    if (lastNameColumn.ColumnIndex > 0)
                    {
                        lastName = parameters.Sheet.Cells[i, lastNameColumn.ColumnIndex - 1].GetValue().Value.RawValue;
                    }

                    // The duplicate check runs only when both names are present. A row whose names
                    // match a contact of the same company, ignoring case, is skipped entirely,
                    // address included.
                    if (!string.IsNullOrWhiteSpace(firstName) && !string.IsNullOrWhiteSpace(lastName))
                    {
                        var existingContact = parameters.WellaVoContext.CompanyContact.SingleOrDefault(x => string.Compare(x.FirstName, firstName, true) == 0
                            && string.Compare(x.LastName, lastName, true) == 0 && x.CompanyId == company.Id);
                        if (existingContact != null)
                        {
                            this.SkippedRows.Add(i);
                            continue;
                        }
                        else
                        {
                            contact.FirstName = firstName;
                            contact.LastName = lastName;
                        }
                    }

                    // Each column is read from its zero-based sheet column and converted onto the
                    // contact. Conversion errors land in ErrorList but do not stop the row.
                    foreach (var column in allExceptFirstLastNameAndCompanyColumns)
                    {
                        var info = GetValue(parameters.Sheet, i, column.ColumnIndex - 1);
                        SetProperty(column, contact, info, compContactPropertiesInfo, parameters.WellaVoContext, i);
                    }

                    // A reused address is linked by id. A new address is set on the contact and
                    // also queued for insertion.
                    if (HasAddressData(contact))
                    {
                        var contactAddress = CompanyContactToCompanyAddressAdapter(contact, company);
                        var databaseAddress = this.GetDatabaseAddress(parameters.WellaVoContext, contactAddress);
                        if (databaseAddress != null)
                        {
                            contact.CompanyAddressId = databaseAddress.Id;
                        }
                        else
                        {
                            contact.CompanyAddress = contactAddress;
                            companyAddresessToCreate.Add(contactAddress);
                        }
                    }

                    // Contacts missing either name are not queued, but a new address built for
                    // them above stays queued.
                    if (!string.IsNullOrWhiteSpace(contact.FirstName) && !string.IsNullOrWhiteSpace(contact.LastName) && contact.Id <= 0)
                    {
                        contact.CompanyId = company.Id;
                        companyContactsToCreate.Add(contact);
                    }
                }
            }

            if (companyContactsToCreate.Count > 0)
            {
                parameters.WellaVoContext.CompanyContact.AddRange(companyContactsToCreate);
            }

            if (companyAddresessToCreate.Count > 0)
            {
                parameters.WellaVoContext.CompanyAddress.AddRange(companyAddresessToCreate);
            }
        }

        /// <summary>
        /// Returns false at the first missing part. CountryId is set by SetProperty only when the
        /// Country column text matched a country.
        /// </summary>
        private bool HasAddressData(CompanyContact contact)
        {
            if (string.IsNullOrWhiteSpace(contact.Address))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(contact.City))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(contact.Zipcode))
            {
                return false;
            }

            if (contact.CountryId == null || contact.CountryId.Value == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The name joins the first and last name with a space. When both are missing the name is a
        /// single space, which counts as blank, so the company name is used instead. Coordinates
        /// are zero and FromDate is today.
        /// </summary>
        private CompanyAddress CompanyContactToCompanyAddressAdapter(CompanyContact contact, Company company)
        {
            string contactName = (contact.FirstName ?? string.Empty) + " " + (contact.LastName ?? string.Empty);
            if (string.IsNullOrWhiteSpace(contactName))
            {
                contactName = company.Name;
            }

            CompanyAddress contactAddress = new CompanyAddress
            {
                CompanyId = company.Id,
                Address = contact.Address,
                City = contact.City,
                CountryId = contact.CountryId.GetValueOrDefault(),
                Zipcode = contact.Zipcode,
                Name = contactName,
                Latitude = 0M,
                Longitude = 0M,
                FromDate = DateTime.Today
            };
            return contactAddress;
        }

        /// <summary>
        /// Finds an address of the same company and country whose Address, Zipcode and City match
        /// with case respected, and returns the first match or null. Addresses queued in this run
        /// are not in the set yet, because AddRange runs only after the loop.
        /// </summary>
        private CompanyAddress GetDatabaseAddress(WellaVoDbContext context, CompanyAddress contactAddress)
        {
            return context.CompanyAddress.Where(x => string.Compare(x.Address, contactAddress.Address) == 0
                            && x.CountryId == contactAddress.CountryId && string.Compare(x.Zipcode, contactAddress.Zipcode) == 0
                            && string.Compare(x.City, contactAddress.City) == 0
                            && x.CompanyId == contactAddress.CompanyId).FirstOrDefault();
        }
    }
}
