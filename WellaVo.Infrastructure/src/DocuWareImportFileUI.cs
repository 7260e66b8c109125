/*
 * Builds one localized warning for each link whose mapped DocuWare field has a type that does not
 * fit the target property of the given category. Links marked as free text, links to the
 * DocumentType or Currency properties, and links without a matching field are not checked.
 */
using DocuWare.Platform.ServerClient;
using WellaVo.Data;
using WellaVo.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    public static class DocuWareImportFileUI
    {
        public static List<string> GetMessagesForWrongTypes(IEnumerable<ClassFieldsDescriptionDWFieldLinkVM> links, IEnumerable<DocuWareItem> docuWareFields, Category type)
        {
            var retVal = new List<string>();
            var properties = DocuWareImportFile.GetPropertyInfoList(type);
            string message = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DWFieldTypeMismatchMessage");
            foreach (var link in links)
            {
                if (link.IsFreeText)
                    continue;
                // Property names are compared ignoring case, so "documenttype" is skipped too.
                if (string.Compare(link.Constant.PropertyName, "DocumentType", true) == 0)
                    continue;
                if (string.Compare(link.Constant.PropertyName, "Currency", true) == 0)
                    continue;
                // Archive field ids are matched ignoring case; if no field matches, the link is
                // skipped.
                var dwField = docuWareFields.FirstOrDefault(x => 0 == string.Compare(x.Id, link.DWFieldName, true));
                if (dwField == null)
                    continue;
                // The field's type string must name a DWFieldType member; any other value makes
                // Enum.Parse throw, and the exception leaves the method without returning a list.
                DWFieldType dwFieldTypw = (DWFieldType)Enum.Parse(typeof(DWFieldType), dwField.Type);
                if (!DocuWareImportFile.IsFieldTypeCorrect(link.Constant.PropertyName, properties, dwFieldTypw))
                    retVal.Add(string.Format(message, link.Constant.DisplayName, dwField.DisplayName));
            }
            return retVal;
        }
    }
}
