/*
 * Drives the dialog that edits one DocuWare field filter of a class field description: it picks
 * one field and one or more values to filter on. InitModel must run first. It reads the parent
 * header, the full field list and the sibling filters from the dialog parameters, and it offers
 * only fields that no other filter already uses. Choosing a field hands FilterValues and
 * SelectedFilterValues to DocuWareFieldHelper. The chosen values are kept as a JSON array in
 * EditObject.DocuWareFieldValues. InitModel reads that array back, and SaveChanges writes it.
 */
namespace WellaVo.Administration
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using Data;
    using Data.Models;
    using Infrastructure;
    using Microsoft.Practices.Prism;
    using Newtonsoft.Json;

    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ClassFieldsDWFieldFilterFormViewModel : FormViewModelBase<ClassFieldsDescriptionDWFieldFilter>, IDataErrorInfo
    {
        /// <summary>
        /// FilterValues is created here so that it is already a non-null collection when InitModel
        /// or the DocuWareField setter passes it to DocuWareFieldHelper.
        /// </summary>
        public ClassFieldsDWFieldFilterFormViewModel()
        {
            this.FilterValues = new ObservableCollection<string>();
        }

        /// <summary>
        /// IDataErrorInfo validation for each property: it returns the localized "FieldIsRequired"
        /// text when SelectedFilterValue is null or DocuWareField is blank or whitespace, and null
        /// (no error) for every other column name, including a null name.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName != null)
                {
                    switch (columnName)
                    {
                        case "SelectedFilterValue":
                            if (this.SelectedFilterValue == null)
                            {
                                return ResourceService.GetTextResource("FieldIsRequired");
                            }
                            break;
                        case "DocuWareField":
                            if (string.IsNullOrWhiteSpace(this.DocuWareField))
                            {
                                return ResourceService.GetTextResource("FieldIsRequired");
                            }
                            break;
                    }
                }

                return null;
            }
        }

        private List<DocuWareItem> docuWareFields;
        /// <summary>
        /// Gets or sets DocuWareFields.
        /// </summary>
        public List<DocuWareItem> DocuWareFields
        {
            get
            {
                return this.docuWareFields;
            }
            set
            {
                if (Equals(this.docuWareFields, value))
                {
                    return;
                }
                this.docuWareFields = value;
                this.OnPropertyChanged(() => this.DocuWareFields);
            }
        }

        private List<DocuWareItem> docuWareFieldsAll;

        /// <summary>
        /// Gets or sets DocuWareFieldsAll.
        /// </summary>
        public List<DocuWareItem> DocuWareFieldsAll
        {
            get
            {
                return this.docuWareFieldsAll;
            }
            set
            {
                if (Equals(this.docuWareFieldsAll, value))
                {
                    return;
                }
                this.docuWareFieldsAll = value;
                this.OnPropertyChanged(() => this.DocuWareFieldsAll);
            }
        }

        private ObservableCollection<object> selectedFilterValues;

        /// <summary>
        /// Gets or sets SelectedFilterValues.
        /// </summary>
        public ObservableCollection<object> SelectedFilterValues
        {
            get
            {
                return this.selectedFilterValues;
            }
            set
            {
                if (Equals(this.selectedFilterValues, value))
                {
                    return;
                }
                this.selectedFilterValues = value;
                this.OnPropertyChanged(() => this.SelectedFilterValues);
            }
        }

        private ClassFieldsDescriptionDWFieldHeader parentObject;

        /// <summary>
        /// Gets or sets ParentObject.
        /// </summary>
        public ClassFieldsDescriptionDWFieldHeader ParentObject
        {
            get
            {
                return this.parentObject;
            }
            set
            {
                if (Equals(this.parentObject, value))
                {
                    return;
                }
                this.parentObject = value;
                this.OnPropertyChanged(() => this.ParentObject);
            }
        }

        /// <summary>
        /// Gets or sets DocuWareField.
        /// </summary>
        public string DocuWareField
        {
            // Has no backing field, so it reads and writes EditObject directly and always shows
            // the model's current field.
            get
            {
                return this.EditObject.DocuWareField;
            }
            set
            {
                if (string.Equals(this.DocuWareField, value))
                {
                    return;
                }
                // The model is updated before the helper is called. The helper then gets the new
                // field id, the parent header and true, where InitModel passes false.
                this.EditObject.DocuWareField = value;
                DocuWareFieldHelper.SetSelectListFilter(this.FilterValues, this.SelectedFilterValues, value, true, this.ParentObject);
                // EditObject is raised as well, so that bindings that go through the model object
                // also pick up the changed field.
                this.OnPropertyChanged(() => this.EditObject);
                this.OnPropertyChanged(() => this.DocuWareField);
            }
        }

        private object selectedFilterValue;

        /// <summary>
        /// Gets or sets SelectedFilterValue.
        /// </summary>
        public object SelectedFilterValue
        {
            get
            {
                return this.selectedFilterValue;
            }
            set
            {
                if (Equals(this.selectedFilterValue, value))
                {
                    return;
                }
                this.selectedFilterValue = value;
                // The selection lives only in this view model, but raising EditObject lets
                // bindings on the model refresh along with the validation for this property.
                this.OnPropertyChanged(() => this.EditObject);
                this.OnPropertyChanged(() => this.SelectedFilterValue);
            }
        }

        private ObservableCollection<string> filterValues;

        /// <summary>
        /// Gets or sets FilterValues.
        /// </summary>
        public ObservableCollection<string> FilterValues
        {
            get
            {
                return this.filterValues;
            }
            set
            {
                if (Equals(this.filterValues, value))
                {
                    return;
                }
                this.filterValues = value;
                this.OnPropertyChanged(() => this.FilterValues);
            }
        }

        private ObservableCollection<ClassFieldsDescriptionDWFieldFilterVM> filters;

        /// <summary>
        /// Gets or sets Filters.
        /// </summary>
        public ObservableCollection<ClassFieldsDescriptionDWFieldFilterVM> Filters
        {
            get
            {
                return this.filters;
            }
            set
            {
                if (Equals(this.filters, value))
                {
                    return;
                }
                this.filters = value;
                this.OnPropertyChanged(() => this.Filters);
            }
        }

        /// <summary>
        /// Gets Error.
        /// </summary>
        public string Error
        {
            // Object-level error is always null, so errors come only from the per-property
            // indexer.
            get
            {
                return null;
            }
        }

        /// <inheritdoc />
        public override void InitModel()
        {
            // Parameters must be an object array with at least three entries: parent header, all
            // DocuWare fields, and the sibling filter collection. The cast throws otherwise, while
            // a wrong entry type just gives null through the `as` casts.
            var parameters = (object[])this.Parameters;
            this.ParentObject = parameters[0] as ClassFieldsDescriptionDWFieldHeader;
            this.DocuWareFieldsAll = parameters[1] as List<DocuWareItem>;
            this.Filters = parameters[2] as ObservableCollection<ClassFieldsDescriptionDWFieldFilterVM>;
            this.SelectedFilterValues = new ObservableCollection<object>();
            var selectedFileds = new List<string>();
            if (this.Filters != null)
            {
                // Collects the fields already taken by other filters, skipping the filter being
                // edited so that its own field stays selectable.
                selectedFileds = this.Filters.Where(x => x.Filter != this.EditObject).Select(x => x.Filter.DocuWareField).ToList();
            }

            // Offers only fields whose Id is not taken. For example, with fields A, B and C and
            // another filter on B, DocuWareFields becomes A and C, or A, B and C if this dialog is
            // editing the filter on B.
            this.DocuWareFields = this.DocuWareFieldsAll.Where(x => !selectedFileds.Contains(x.Id)).ToList();
            // An existing filter already has a field, so the helper is set up for it without going
            // through the DocuWareField setter.
            if (!string.IsNullOrEmpty(this.EditObject.DocuWareField))
            {
                DocuWareFieldHelper.SetSelectListFilter(this.FilterValues, this.SelectedFilterValues, this.EditObject.DocuWareField, false, this.ParentObject);
            }
            if (!string.IsNullOrEmpty(this.EditObject.DocuWareFieldValues))
            {
                // Restores the values saved by SaveChanges. Json.NET turns each element into
                // whatever it produces for an untyped object, and the elements are appended to the
                // empty collection created above.
                var selectedFilters = JsonConvert.DeserializeObject<ObservableCollection<object>>(this.EditObject.DocuWareFieldValues);
                this.SelectedFilterValues.AddRange(selectedFilters);
            }
        }

        /// <summary>
        /// Saves the description for the object.
        /// </summary>
        public override void SaveChanges()
        {
            // Stores the selection as a JSON array, the format that InitModel reads back.
            this.EditObject.DocuWareFieldValues = JsonConvert.SerializeObject(this.SelectedFilterValues);
            this.DialogResult = true;
        }

        /// <inheritdoc />
        protected override bool IsModelValid()
        {
            // At least one value must be selected and a field must be chosen, so a filter with an
            // empty selection cannot be saved.
            return this.SelectedFilterValues.Count > 0 && !string.IsNullOrEmpty(this.EditObject.DocuWareField);
        }
    }
}
