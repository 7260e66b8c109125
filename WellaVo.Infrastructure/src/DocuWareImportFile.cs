/*
 * Pushes business records into a DocuWare file cabinet, either as a rendered PDF with index fields
 * or as index data with no file. ImportFile and ImportIndexData read from the database the link
 * header for a category and its field links, then open the cabinet through the shared
 * DocuWareConnection. The header supplies the cabinet id, an optional dialog id and a paid-status
 * text. GetDocumentIndexFields turns each link into a DocuWare index field. The value comes from a
 * property of the record read through reflection, from a constant text, or from the localized
 * category name. After an upload the archive id is written to the record's DocuwareDocumentId,
 * which ImportFile checks so it skips records that already have one.
 */
using DocuWare.Platform.ServerClient;
using WellaVo.Data;
using WellaVo.Data.Models;
using Stimulsoft.Base;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace WellaVo.Infrastructure
{
    public static class DocuWareImportFile
    {
        /// <summary>
        /// Appended to every temporary upload file name, so the bytes passed in are expected to be
        /// a PDF.
        /// </summary>
        private const string FileExtensions = ".pdf";

        /// <summary>
        /// Each guard returns silently, so the caller cannot tell a skipped import from a finished
        /// one. A record whose DocuwareDocumentId is above zero is treated as already archived and
        /// skipped.
        /// </summary>
        public static void ImportFile(Category type, IDocuWareDocument source, byte[] document, string organisationName, WellaVoDbContext context, bool hasPaidStatus, string language)
        {
            if (context == null || source == null || type == null) return;
            if (source.DocuwareDocumentId.HasValue && source.DocuwareDocumentId.Value > 0) return;
            if (string.IsNullOrWhiteSpace(organisationName)) return;

            // Only the first header for the category is used. Without a header, a cabinet id or at
            // least one field link there is nothing to map, and the import stops.
            var linkHeader = context.ClassFieldsDescriptionDWFieldHeader.FirstOrDefault(x => x.TypeId == type.Id);
            if (linkHeader == null || string.IsNullOrEmpty(linkHeader.FileCabinetId)) return;
            var links = context.ClassFieldsDescriptionDWFieldLink.Where(x => x.ClassFieldsDescriptionDWFieldHeaderId == linkHeader.Id).ToList();
            if (links.Count == 0) return;

            var databaseName = context.GetDatabaseName();

            var docuwareConnection = DocuWareConnection.Instance.GetDocuwareConnection(databaseName, null);
            if (docuwareConnection == null) return;
            // Organisation names are matched ignoring case.
            var org = docuwareConnection.Organizations.FirstOrDefault(x => string.Compare(x.Name, organisationName, true) == 0);
            if (org == null) return;
            // Unlike the organisation and dialog lookups, the cabinet id comparison is
            // case-sensitive.
            var fileCabinet = org.GetFileCabinetsFromFilecabinetsRelation().FileCabinet.FirstOrDefault(x => string.Compare(x.Id, linkHeader.FileCabinetId) == 0);
            if (fileCabinet == null) return;

            DialogInfo dialog = null;
            if (!string.IsNullOrWhiteSpace(linkHeader.DialogId))
            {
                // When the header names a dialog that the cabinet does not have, the import is
                // abandoned rather than falling back to the cabinet itself.
                dialog = fileCabinet.GetDialogInfosFromStoresRelation().Dialog.FirstOrDefault(x => string.Compare(x.Id, linkHeader.DialogId, true) == 0);
                if (dialog == null) return;
            }

            ImportSingleFile(type, source, document, linkHeader, fileCabinet, dialog, links, hasPaidStatus, language);
        }

        /// <summary>
        /// Stores only index values in the cabinet, with an empty file list, for records that have
        /// no printable document. It differs from ImportFile in several ways. It resolves the
        /// category from the enum value. It opens the cabinet by id without an organisation lookup.
        /// It never applies the paid-status override.
        /// </summary>
        public static void ImportIndexData(DocuwareFieldsType type, IDocuWareDocument source, WellaVoDbContext context, string language)
        {
            if (context == null || source == null || type == default) return;
            var fieldTypeCategory = CategoryEnums.GetCategory(context, WellaVo.Data.Models.CategoryTypeEnum.DocuwareFieldsType, (int)type);
            var linkHeader = context.ClassFieldsDescriptionDWFieldHeader.FirstOrDefault(x => x.TypeId == fieldTypeCategory.Id);
            if (linkHeader == null) return;
            var links = context.ClassFieldsDescriptionDWFieldLink.Where(x => x.ClassFieldsDescriptionDWFieldHeaderId == linkHeader.Id).ToList();
            if (links.Count == 0) return;
            var linksHeader = context.ClassFieldsDescriptionDWFieldHeader.FirstOrDefault(x => x.TypeId == fieldTypeCategory.Id);
            if (linksHeader == null || string.IsNullOrEmpty(linksHeader.FileCabinetId)) return;

            var databaseName = context.GetDatabaseName();

            var docuwareConnection = DocuWareConnection.Instance.GetDocuwareConnection(databaseName, null);
            if (docuwareConnection == null) return;
            var fileCabinet = docuwareConnection.GetFileCabinet(linksHeader.FileCabinetId);
            if (fileCabinet == null) return;

            DialogInfo dialog = null;
            if (!string.IsNullOrWhiteSpace(linksHeader.DialogId))
            {
                // If the configured dialog is not found, dialog stays null and the upload below
                // goes straight to the cabinet.
                dialog = fileCabinet.GetDialogInfosFromStoresRelation().Dialog.FirstOrDefault(x => string.Compare(x.Id, linksHeader.DialogId, true) == 0);
            }

            var fieldds = GetFileds(dialog, fileCabinet);

            Document document = new Document();
            var documentTypeValue = GetCategoryLocalizeData(fieldTypeCategory, language);
            document.Fields = GetDocumentIndexFields(source, links, fieldds, linkHeader, documentTypeValue, false);

            Document uploadedDocument = null;
            if (dialog != null)
                uploadedDocument = dialog.UploadDocument(document, new FileInfo[0]);
            else
                uploadedDocument = fileCabinet.UploadDocument(document, new FileInfo[0]);

            // Here any non-null result sets the id, without the above-zero check used in
            // ImportSingleFile.
            if (uploadedDocument != null)
                source.DocuwareDocumentId = uploadedDocument.Id;
        }

        /// <summary>
        /// The category number is cast to DocuwareFieldsType, and the enum name selects the report.
        /// That one report is reused to render every record in the list. Returns the text key when
        /// no report exists, and null when every item was passed to ImportFile. Paid status is
        /// always false here.
        /// </summary>
        public static string ImportFiles(Category type, IEnumerable<IDocuWareDocument> sourceList, string organisation, WellaVoDbContext context, string language)
        {
            var documentType = (DocuwareFieldsType)type.No;
            StiReport report = ReportHelper.GetStiReportByType(documentType.ToString(), context);
            if(report == null)
            {
                return "MissingReportMessage";
            }
            foreach (var item in sourceList)
            {
                var document = ReportHelper.GetDocumentBytesByReport(report, item);
                ImportFile(type, item, document, organisation, context, false, language);
            }

            return null;
        }

        /// <summary>
        /// Archives a document and, when it is paid, its cash desk receipt. If no PDF bytes can be
        /// produced for the document, neither is imported.
        /// </summary>
        public static void ImportDocumentWithReceiptToDocuWare(int? receiptId, IDocuWareDocument document, int documentId, Category documentCategory, WellaVoDbContext context, string organisationName, bool hasPaidStatus, string language)
        {
            // Resolved up front for the receipt import below.
            var receiptType = CategoryEnums.GetCategory(context, WellaVo.Data.Models.CategoryTypeEnum.DocuwareFieldsType, (int)DocuwareFieldsType.Receipt);

            var fileBytes = ReportHelper.GetDocumentBytesByType((DocuwareFieldsType)documentCategory.No, document as EntityBase, context);
            if(fileBytes == null)
            {
                return;
            }

            ImportFile(documentCategory, document as IDocuWareDocument, fileBytes, organisationName, context, hasPaidStatus, language);

            // The receipt is imported only when a positive receipt id is given and the document is
            // paid. The receipt row is looked up by InvoiceId equal to documentId, not by
            // receiptId. Its own paid-status override is turned off.
            if (receiptId.HasValue && receiptId.Value > 0 && hasPaidStatus)
            {
                var receipt = context.CashDeskReceipt.FirstOrDefault(x => x.InvoiceId == documentId);
                var receiptFileBytes = ReportHelper.GetDocumentBytesByType(DocuwareFieldsType.Receipt, receipt, context);
                if (receiptFileBytes != null)
                {
                    ImportFile(receiptType, receipt, receiptFileBytes, organisationName, context, false, language);
                }
            }
        }

        /// <summary>
        /// Maps a category number to the entity type whose public properties can feed index fields.
        /// Any number not listed leaves the result null.
        /// </summary>
        public static PropertyInfo[] GetPropertyInfoList(Category doucmentType)
        {
            var documentType = (DocuwareFieldsType)doucmentType.No;
            PropertyInfo[] properties = null;
            switch (documentType)
            {
                case DocuwareFieldsType.Invoice:
                    properties = typeof(Invoice).GetProperties();
                    break;
                case DocuwareFieldsType.CreditNote:
                    properties = typeof(CreditNote).GetProperties();
                    break;
                case DocuwareFieldsType.Offer:
                    properties = typeof(Offer).GetProperties();
                    break;
                case DocuwareFieldsType.Order:
                    properties = typeof(Order).GetProperties();
                    break;
                case DocuwareFieldsType.Receipt:
                    properties = typeof(CashDeskReceipt).GetProperties();
                    break;
                case DocuwareFieldsType.Supplier:
                    properties = typeof(Company).GetProperties();
                    break;
                case DocuwareFieldsType.Employee:
                    properties = typeof(Employee).GetProperties();
                    break;
                case DocuwareFieldsType.IncomingInvoice:
                    properties = typeof(IncomingInvoice).GetProperties();
                    break;
            }

            return properties;
        }

        /// <summary>
        /// Checks that a property path resolves to a type the DocuWare field type accepts. For
        /// "Customer.Name" it finds Customer ignoring case, then recurses with "Name" over the
        /// properties of Customer's type. Any missing segment gives false.
        /// </summary>
        public static bool IsFieldTypeCorrect(string propertyName, PropertyInfo[] documentProperties, DWFieldType fieldType)
        {
            string basePropertyName = null;
            Type propertyType = null;
            if (propertyName.Contains('.'))
            {
                basePropertyName = propertyName.Substring(0, propertyName.IndexOf('.'));
                var propertyForCheck = documentProperties.FirstOrDefault(x => string.Compare(x.Name, basePropertyName, true) == 0);
                if(propertyForCheck == default)
                {
                    return false;
                }
                var newPropertyName = propertyName.Substring(propertyName.IndexOf('.') + 1, (propertyName.Length) - (propertyName.IndexOf('.') + 1));
                propertyType = propertyForCheck.PropertyType;
                return IsFieldTypeCorrect(newPropertyName, propertyForCheck.PropertyType.GetProperties(), fieldType);
            }
            else
            {
                var propertyForCheck = documentProperties.FirstOrDefault(x => string.Compare(x.Name, propertyName, true) == 0);
                if (propertyForCheck == default)
                {
                    return false;
                }
                propertyType = propertyForCheck.PropertyType;
                return CheckType(propertyType, fieldType);
            }
        }

        /// <summary>
        /// Unlike IsFieldTypeCorrect, a dotted path is not followed past its first segment. For
        /// "Customer.Name" the type of the Customer property is returned, and null if that segment
        /// does not exist.
        /// </summary>
        public static Type GetFieldType(string propertyName, PropertyInfo[] documentProperties)
        {
            string basePropertyName = null;
            Type propertyType = null;
            if (propertyName.Contains('.'))
            {
                basePropertyName = propertyName.Substring(0, propertyName.IndexOf('.'));
                var propertyForCheck = documentProperties.FirstOrDefault(x => string.Compare(x.Name, basePropertyName, true) == 0);
                if (propertyForCheck == default)
                {
                    return null;
                }
                var newPropertyName = propertyName.Substring(propertyName.IndexOf('.') + 1, (propertyName.Length) - (propertyName.IndexOf('.') + 1));
                propertyType = propertyForCheck.PropertyType;
            }
            else
            {
                var propertyForCheck = documentProperties.FirstOrDefault(x => string.Compare(x.Name, propertyName, true) == 0);
                if (propertyForCheck == default)
                {
                    return null;
                }
                propertyType = propertyForCheck.PropertyType;
            }

            return propertyType;
        }

        /// <summary>
        /// Links are processed in list order, and a link produces no field when its value is null
        /// or has an unsupported type. The value is chosen in a fixed priority. A property named
        /// DocumentType takes the localized category name. A non-empty constant text is parsed by
        /// the archive field's type. Otherwise the property is read from the source.
        /// </summary>
        private static List<DocumentIndexField> GetDocumentIndexFields(object source, List<ClassFieldsDescriptionDWFieldLink> links, List<DocuWareItem> fields, ClassFieldsDescriptionDWFieldHeader descriptionDWField, string documentTypeValue, bool hasPaidStatus)
        {
            var result = new List<DocumentIndexField>();
            PropertyInfo[] properties = GetPropertyInfoList(descriptionDWField.Type);
            foreach (ClassFieldsDescriptionDWFieldLink link in links)
            {
                object value;
                if(string.Compare(link.ClassFieldsDescription.PropertyName, "DocumentType", true) == 0)
                {
                    value = documentTypeValue;
                }
                else if (!string.IsNullOrEmpty(link.ConstantText))
                {
                    // Constant texts need the archive field's type for parsing. A link whose
                    // DWFieldName matches no field id, compared case-sensitively, is dropped.
                    var fild = fields.FirstOrDefault(x => string.Compare(x.Id, link.DWFieldName) == 0);
                    if(fild == null)
                    {
                        continue;
                    }
                    value = GetFreeTextValue(fild, link.ConstantText);
                }
                else
                {
                    value = GetValue(link.ClassFieldsDescription.PropertyName, source, properties);
                }

                if (value != null)
                {
                    var businessInformationField = GetDocumentIndexField(link.DWFieldName, value);
                    if (businessInformationField == null)
                    {
                        continue;
                    }

                    // For paid documents, a string field mapped from a property whose name
                    // contains "Status" (case-sensitive) receives the header's configured
                    // paid-status text instead of the record's value.
                    if (businessInformationField.ItemElementName == ItemChoiceType.String && hasPaidStatus && link.ClassFieldsDescription.PropertyName.Contains("Status") && !string.IsNullOrWhiteSpace(descriptionDWField.PaidStatusValue))
                        businessInformationField.Item = descriptionDWField.PaidStatusValue;

                    result.Add(businessInformationField);
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the bytes to the temp folder under a name built from the category name, the UTC
        /// time to the second as day_month_year_hour_minute_second, and .pdf. FileInfo.Create
        /// overwrites any file already at that path.
        /// </summary>
        private static FileInfo GetFileInfo(byte[] document, Category type)
        {
            var builder = new StringBuilder();
            builder.Append(type.Name);
            builder.Append(DateTime.UtcNow.ToString("dd_MM_yyyy_HH_mm_ss"));
            builder.Append(FileExtensions);
            var file = new FileInfo(Path.Combine(Path.GetTempPath(), builder.ToString()));
            using (FileStream stream = file.Create())
            {
                stream.Write(document, 0, document.Length);
                stream.Flush();
            }
            return file;
        }

        /// <summary>
        /// A nullable property is checked by its first generic argument, so int? counts as int.
        /// Text, numeric, memo, keyword and decimal fields accept decimal, int, long, float, double
        /// or string. Date fields accept only DateTime, and any other field type is rejected.
        /// </summary>
        private static bool CheckType(Type propertyType, DWFieldType type)
        {
            if (propertyType.IsGenericType)
            {
                propertyType = propertyType.GetGenericArguments()[0];
            }

            switch (type)
            {
                case DWFieldType.Text:
                case DWFieldType.Numeric:
                case DWFieldType.Memo:
                case DWFieldType.Keywords:
                case DWFieldType.Decimal:
                    return typeof(decimal) == propertyType || typeof(int) == propertyType || typeof(long) == propertyType || typeof(float) == propertyType || typeof(double) == propertyType || typeof(string) == propertyType;
                case DWFieldType.Date:
                case DWFieldType.DateTime:
                    return typeof(DateTime) == propertyType;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Dispatches on the runtime type name of the value. Returns null for any type not listed,
        /// such as long or bool, and the caller then skips the field.
        /// </summary>
        private static DocumentIndexField GetDocumentIndexField(string docuWareFildName, object value)
        {
            decimal dec;
            DateTime outputDateTime;
            switch (value.GetType().Name)
            {
                case "Decimal":
                    return DocumentIndexField.Create(docuWareFildName, (decimal)value);

                case "Double":
                    // Convert.ToDecimal throws for NaN, infinities or magnitudes beyond decimal's
                    // range. Such values give null, so the field is left out instead of failing
                    // the upload.
                    try
                    {
                        dec = Convert.ToDecimal(value);
                        return DocumentIndexField.Create(docuWareFildName, dec);
                    }
                    catch (Exception)
                    {
                        return null;
                    }

                case "Single":
                    try
                    {
                        dec = Convert.ToDecimal(value);
                        return DocumentIndexField.Create(docuWareFildName, dec);
                    }
                    catch (Exception)
                    {
                        return null;
                    }

                case "Int32":
                    return DocumentIndexField.Create(docuWareFildName, (int)value);

                case "DateTime":
                    // SpecifyKind relabels the value as UTC without shifting it, so a local 14:00
                    // is sent as 14:00 UTC.
                    outputDateTime = DateTime.SpecifyKind((DateTime)value, DateTimeKind.Utc);
                    return DocumentIndexField.Create(docuWareFildName, outputDateTime);

                case "String":
                    return DocumentIndexField.Create(docuWareFildName, (string)value);
            }
            return null;
        }

        /// <summary>
        /// Resolves a dotted path against the source object, ignoring case, one segment per
        /// recursion. For "Customer.City" it reads the Customer value, then looks up City among the
        /// properties of Customer's declared type. A null object at any step ends in null through
        /// the check below.
        /// </summary>
        private static object GetValue(string propertyName, object source, PropertyInfo[] documentProperties)
        {
            string basePropertyName = null;
            object finalValue = null;

            if (source == null)
            {
                return null;
            }

            PropertyInfo propertyForCheck = null;

            if (propertyName.Contains('.'))
            {
                basePropertyName = propertyName.Substring(0, propertyName.IndexOf('.'));

                propertyForCheck = documentProperties.FirstOrDefault(x => string.Compare(x.Name, basePropertyName, true) == 0);

                if (propertyForCheck == default)
                {
                    return null;
                }

                var newPropertyName = propertyName.Substring(propertyName.IndexOf('.') + 1, (propertyName.Length) - (propertyName.IndexOf('.') + 1));

                // The nested value replaces source, so a null navigation property makes the next
                // call return null.
                source = propertyForCheck.GetValue(source);
                finalValue = GetValue(newPropertyName, source, propertyForCheck.PropertyType.GetProperties());
            }
            else
            {
                propertyForCheck = documentProperties.FirstOrDefault(x => string.Compare(x.Name, propertyName, true) == 0);

                if (propertyForCheck == default)
                {
                    return null;
                }

                finalValue = propertyForCheck.GetValue(source);
            }

            return finalValue;
        }

        /// <summary>
        /// Only the in-memory DocuwareDocumentId is set; this method does not save the context.
        /// </summary>
        private static void ImportSingleFile(Category type, IDocuWareDocument source, byte[] document, ClassFieldsDescriptionDWFieldHeader linkHeader, FileCabinet fileCabinet, DialogInfo dialog, List<ClassFieldsDescriptionDWFieldLink> links, bool hasPaidStatus, string language)
        {
            Document document0 = new Document();
            var documentTypeValue = GetCategoryLocalizeData(type, language);
            var fields = GetFileds(dialog, fileCabinet);
            document0.Fields = GetDocumentIndexFields(source, links, fields, linkHeader, documentTypeValue, hasPaidStatus);
            // The PDF goes through a temporary file because the upload calls take FileInfo
            // objects. The file is removed after the upload.
            var file = GetFileInfo(document, type);
            Document document1 = null;
            // A dialog, when configured, is used for storing instead of the cabinet's default
            // store.
            if (dialog != null)
                document1 = dialog.UploadDocument(document0, new FileInfo[1] { file });
            else
                document1 = fileCabinet.UploadDocument(document0, new FileInfo[1] { file });

            if (document1 != null && document1.Id > 0)
                source.DocuwareDocumentId = document1.Id;

            file.Delete();
        }

        /// <summary>
        /// Language codes are compared ignoring case. A blank Bulgarian or German name, or any
        /// other language, falls back to the default Name.
        /// </summary>
        private static string GetCategoryLocalizeData(Category category, string language)
        {
            if(string.Compare(language, "bg", true) == 0 && !string.IsNullOrWhiteSpace(category.NameBg))
            {
                return category.NameBg;
            }
            if (string.Compare(language, "de", true) == 0 && !string.IsNullOrWhiteSpace(category.NameDe))
            {
                return category.NameDe;
            }
            return category.Name;

        }

        /// <summary>
        /// Builds the list of archive fields used to parse constant texts. Id is the database field
        /// name, which is matched against each link's DWFieldName. The field type is kept as its
        /// enum name so GetFreeTextValue can parse it back.
        /// </summary>
        private static List<DocuWareItem> GetFileds(DialogInfo dialogInfo, FileCabinet fileCabinet)
        {
            if (dialogInfo != null)
            {
                return dialogInfo.GetDialogFromSelfRelation().Fields.Select(x => new DocuWareItem()
                {
                    Id = x.DBFieldName,
                    DisplayName = x.DlgLabel,
                    IsRequirde = x.NotEmpty,
                    Type = x.DWFieldType.ToString()
                }).ToList();
            }
            else
            {
                // A cabinet taken from a listing may carry no field definitions, so the full
                // cabinet is loaded through its self relation before the fields are read.
                if(fileCabinet.Fields.Count == 0)
                {
                    fileCabinet = fileCabinet.GetFileCabinetFromSelfRelation();
                }

                return fileCabinet.Fields.Select(x => new DocuWareItem()
                {
                    Id = x.DBFieldName,
                    DisplayName = x.DisplayName,
                    IsRequirde = x.NotEmpty,
                    Type =  x.DWFieldType.ToString()
                }).ToList();
            }


        }

        /// <summary>
        /// Constant texts are parsed by the archive field type: dates must be "dd-MM-yyyy HH:mm"
        /// and numbers use invariant culture with a decimal point and an optional leading sign,
        /// e.g. "-12.50". Text that fails to parse yields null and the field is skipped.
        /// </summary>
        private static object GetFreeTextValue(DocuWareItem docuWareField, string rawValue)
        {
            // Type always holds a DWFieldType name written by GetFileds, so parsing it back
            // returns the same enum value.
            var documentField = (DWFieldType)Enum.Parse(typeof(DWFieldType), docuWareField.Type);

            object value = null;
            if (documentField == DWFieldType.Date || documentField == DWFieldType.DateTime)
            {
                if (DateTime.TryParseExact(rawValue, "dd-MM-yyyy HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateTime))
                {
                    value = dateTime;
                }
            }
            else if (documentField == DWFieldType.Decimal || documentField == DWFieldType.Numeric)
            {
                // The parsed number stays a double and is converted to decimal later in
                // GetDocumentIndexField. For example "-12.50" becomes -12.5. Thousands separators
                // and exponents are not accepted, so text like "1,000.00" yields null.
                double result = 0.0;
                if(double.TryParse(rawValue, System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture, out result))
                {
                    value = result;
                }
            }
            else
            {
                // Text, memo, keyword and any other field types take the constant text unchanged.
                value = rawValue;
            }

            return value;
        }
    }
}
