/*
 * Wraps a ClassFieldsDescriptionDWFieldFilter for binding, exposing the filter, a display name and
 * a comma-joined text of the filter's field values. The constructor stores the filter before
 * calling Update, because Update reads the filter's DocuWareFieldValues, so the filter must be set
 * first. Each setter raises PropertyChanged only when the value actually changes.
 */
using System.Collections.ObjectModel;
using WellaVo.Data.Models;
using Microsoft.Practices.Prism.Mvvm;
using Newtonsoft.Json;

namespace WellaVo.Infrastructure
{
    public class ClassFieldsDescriptionDWFieldFilterVM : BindableBase
    {
        public ClassFieldsDescriptionDWFieldFilterVM(ClassFieldsDescriptionDWFieldFilter filter, string docuWareFieldDisplayName)
        {
            Filter = filter;

            Update(docuWareFieldDisplayName); 
        }

        private ClassFieldsDescriptionDWFieldFilter filter;

        public ClassFieldsDescriptionDWFieldFilter Filter
        {
            get { return filter; }
            set
            {
                if (Equals(filter, value))
                    return;

                filter = value;

                OnPropertyChanged(nameof(Filter));
            }
        }

        private string docuWareFieldDisplayName;

        public string DocuWareFieldDisplayName
        {
            get { return docuWareFieldDisplayName; }
            set
            {
                if (string.Equals(docuWareFieldDisplayName, value, System.StringComparison.Ordinal))
                    return;

                docuWareFieldDisplayName = value;

                OnPropertyChanged(nameof(DocuWareFieldDisplayName));
            }
        }

        private string filterValues;

        public string FilterValues
        {
            get { return filterValues; }
            set
            {
                if (string.Equals(filterValues, value, System.StringComparison.Ordinal))
                    return;

                filterValues = value;

                OnPropertyChanged(nameof(FilterValues));
            }
        }

        /// <summary>
        /// Can be called again later to refresh the display name and rebuild FilterValues from the
        /// current Filter.
        /// </summary>
        public void Update(string docuWareFieldDisplayName)
        {
            DocuWareFieldDisplayName = docuWareFieldDisplayName;

            // When DocuWareFieldValues is null or empty, FilterValues keeps its previous value
            // rather than being cleared.
            if (!string.IsNullOrEmpty(Filter.DocuWareFieldValues))
            {
                ObservableCollection<string> source = JsonConvert.DeserializeObject<ObservableCollection<string>>(Filter.DocuWareFieldValues);

                // DocuWareFieldValues holds a JSON array of strings, so ["A","B"] becomes "A,B" in
                // FilterValues.
                FilterValues = string.Join(",", source);
            }
        }
    }
}
