namespace WellaVo.Infrastructure
{
    using System.Collections.Generic;
    using System.Linq;
    using DocuWare.Platform.ServerClient;
    using WellaVo.Data;
    using WellaVo.Data.Models;

    /// <summary>
    /// Writes a record's status (imported, paid, deleted) into the status field of its archived
    /// DocuWare document, as the field link header of the document type sets it up.
    /// </summary>
    public static class DocuWareStatusHelper
    {
        /// <summary>
        /// Does nothing when the record was never archived, the header names no status field or
        /// no value for the status, or the organisation, cabinet or document is not found. With no
        /// connection given, the current one is used.
        /// </summary>
        public static void SetStatus(IDocuWareDocument document, WellaVoDbContext context, ServiceConnection connection, string organisationName, StatusValueType status, DocuwareFieldsType type)
        {
            if (document == null || !document.DocuwareDocumentId.HasValue)
            {
                return;
            }

            var category = CategoryEnums.GetCategory(context, CategoryTypeEnum.DocuwareFieldsType, (int)type);
            var header = category == null ? null : context.ClassFieldsDescriptionDWFieldHeader.FirstOrDefault(x => x.TypeId == category.Id);
            if (header == null || string.IsNullOrWhiteSpace(header.StatusFieldId))
            {
                return;
            }

            string value = null;
            switch (status)
            {
                case StatusValueType.Import:
                    value = header.ImportedStatudValue;
                    break;
                case StatusValueType.Paid:
                    value = header.PaidStatusValue;
                    break;
                case StatusValueType.Deleted:
                    value = header.DeletedStatusValue;
                    break;
            }

            connection = connection ?? DocuWareConnection.Instance.GetDocuwareConnection(context.GetDatabaseName());
            if (string.IsNullOrWhiteSpace(value) || connection == null)
            {
                return;
            }

            var organisation = connection.Organizations.FirstOrDefault(x => string.Compare(x.Name, organisationName, true) == 0);
            var cabinet = organisation?.GetFileCabinetsFromFilecabinetsRelation().FileCabinet.FirstOrDefault(x => string.Compare(x.Id, header.FileCabinetId) == 0);
            var archived = cabinet?.GetDocument(document.DocuwareDocumentId.Value);
            archived?.UpdateIndexFields(new List<DocumentIndexField> { DocumentIndexField.Create(header.StatusFieldId, value) });
        }
    }
}
