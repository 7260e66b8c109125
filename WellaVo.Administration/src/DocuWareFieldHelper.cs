using System.Collections.ObjectModel;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    /// <summary>
    /// Fills the value choices of a linked archive field from the field's select list in the
    /// header's file cabinet.
    /// </summary>
    public static class DocuWareFieldHelper
    {
        public static void SetFieldValuesList(string fieldName, ObservableCollection<string> values, ClassFieldsDescriptionDWFieldHeader header)
        {
            if (string.IsNullOrWhiteSpace(fieldName) || header == null)
            {
                return;
            }

            var list = DocuwareConnectionHelper.GetDocuWareSelectListForField(WellaVoDbContext.GetDatabaseFromConnectionString(), header.FileCabinetId, header.DialogId, fieldName, ValteMexSettings.DocuwareOrganisationName);
            if (list == null)
            {
                return;
            }

            foreach (var value in list)
            {
                values.Add(value);
            }
        }

        /// <summary>
        /// Replaces the filter value choices with those of the field; clearSelected also drops the
        /// values chosen for the previous field.
        /// </summary>
        public static void SetSelectListFilter(ObservableCollection<string> filterValues, ObservableCollection<object> selectedFilterValues, string fieldName, bool clearSelected, ClassFieldsDescriptionDWFieldHeader header)
        {
            filterValues.Clear();
            if (clearSelected)
            {
                selectedFilterValues.Clear();
            }

            SetFieldValuesList(fieldName, filterValues, header);
        }
    }
}
