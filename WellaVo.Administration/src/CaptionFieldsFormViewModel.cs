/*
 * Edits a single caption field, with the language and measure-unit lists as lookup sources for the
 * form. The caller must supply three positional parameters, and InitModel reads them: the field, a
 * string array of languages, and a string array of measure units. Saving does nothing here and
 * HasChanges always reports false, so any edits live only on the passed CaptionField object
 * itself.
 */
using WellaVo.Data;
using WellaVo.Infrastructure;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using WPFLocalizeExtension.Extensions;
using static WellaVo.Administration.DbSettings;

namespace WellaVo.Administration {
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CaptionFieldsFormViewModel : FormViewModelBase<CaptionField> {
        private CaptionField _selectedCaptionField;
        private ObservableCollection<string> _languagesTable;
        private ObservableCollection<string> _measureUnitsFields;

        public ObservableCollection<string> LanguagesTable {
            get => _languagesTable;
            set {
                if (Equals(_languagesTable, value)) {
                    return;
                }
                _languagesTable = value;
                NotifyPropertyChanged(nameof(LanguagesTable));
            }
        }

        public ObservableCollection<string> MeasureUnitsFields {
            get => _measureUnitsFields;
            set {
                if (Equals(_measureUnitsFields, value)) {
                    return;
                }
                _measureUnitsFields = value;
                NotifyPropertyChanged(nameof(MeasureUnitsFields));
            }
        }

        public override void InitModel() {
            // A parameter that is not a CaptionField gives null here, and the next line then
            // throws.
            _selectedCaptionField = (Parameters[0] as CaptionField);
            // Stores the current name as OldName before any edit, so the object carries both its
            // starting name and its edited name.
            _selectedCaptionField.OldName = _selectedCaptionField.NewName;
            // The backing fields are set directly, so no change notification fires during init. A
            // non-array parameter gives null, which the ObservableCollection constructor rejects
            // with ArgumentNullException.
            _languagesTable = new ObservableCollection<string>((Parameters[1] as string[]));
            _measureUnitsFields = new ObservableCollection<string>((Parameters[2] as string[]));
        }

        public override void SaveChanges() {
        }

        public override bool HasChanges() {
            return false;
        }

        /// <summary>
        /// Valid as soon as a field was supplied; the lists and names are not checked.
        /// </summary>
        protected override bool IsModelValid() {
            return (_selectedCaptionField != null);
        }
    }
}
