/*
 * Holds a Clock and a whole-hours flag passed in by the caller, in that order, for the time-picker
 * window. Saving does nothing and HasChanges is always false, so the form only edits the Clock
 * object it was handed.
 */
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using WellaVo.Data;
using WellaVo.Infrastructure;
using WPFLocalizeExtension.Extensions;
using static WellaVo.Administration.DbSettings;

namespace WellaVo.Administration {
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TimePickerFormViewModel : FormViewModelBase<Clock> {
        private Clock _clock;
        private bool _isOnlyWhole;

        public bool IsOnlyWhole {
            get => _isOnlyWhole;
            set {
                if (Equals(_isOnlyWhole, value)) {
                    return;
                }
                _isOnlyWhole = value;
                NotifyPropertyChanged(nameof(IsOnlyWhole));
            }
        }

        public override void InitModel() {
            // Direct casts throw InvalidCastException on the wrong parameter type. A null bool
            // parameter also throws when it is unboxed.
            _clock = (Clock)Parameters[0];
            IsOnlyWhole = (bool)Parameters[1];
        }

        public override void SaveChanges() {

        }

        public override bool HasChanges() {
            return false;
        }

        /// <summary>
        /// Valid once a Clock was supplied; the flag is not checked.
        /// </summary>
        protected override bool IsModelValid() {
            return (_clock != null);
        }
    }
}
