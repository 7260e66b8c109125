/*
 * Edits one entry of an integer amount table. The caller must pass, in this order: the table
 * array, a minimum, a maximum and the index of the entry to edit. Value is tied to that entry, so
 * every change to Value is written straight into the array, which is the caller's own array
 * object. SaveChanges stores the whole table through the database helper.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using WellaVo.Data;
using WellaVo.Infrastructure;
using WPFLocalizeExtension.Extensions;
using static WellaVo.Administration.DbSettings;

namespace WellaVo.Administration {
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class MinimumAmountFormViewModel : FormViewModelBase<dynamic> {
        /// <summary>
        /// Not assigned anywhere in this class.
        /// </summary>
        int? firstValue;
        private int _value;
        private int _minValue;
        private int _maxValue;
        private int[] _table;
        private int _selectedIdx;

        public int Value {
            get => _value;
            set {
                if (Equals(_value, value)) {
                    return;
                }
                _value = value;
                // Writes into the caller's array at the current index. Table and SelectedIdx must
                // therefore be set before Value, or this line fails on a null array or a bad
                // index.
                Table[SelectedIdx] = value;
                NotifyPropertyChanged(nameof(Value));
            }
        }

        public int MinValue {
            get => _minValue;
            set {
                if (Equals(_minValue, value)) {
                    return;
                }
                _minValue = value;
                NotifyPropertyChanged(nameof(MinValue));
            }
        }

        public int MaxValue {
            get => _maxValue;
            set {
                if (Equals(_maxValue, value)) {
                    return;
                }
                _maxValue = value;
                NotifyPropertyChanged(nameof(MaxValue));
            }
        }
        public int[] Table {
            get => _table;
            set {
                if (Equals(_table, value)) {
                    return;
                }
                _table = value;
                NotifyPropertyChanged(nameof(Table));
            }
        }
        public int SelectedIdx {
            get => _selectedIdx;
            set {
                if (Equals(_selectedIdx, value)) {
                    return;
                }
                _selectedIdx = value;
                NotifyPropertyChanged(nameof(SelectedIdx));
            }
        }

        public override void InitModel() {
            // Backing fields are set directly here, so the array is ready before Value is
            // assigned. For a table {5, 10, 20} and index 1, Value becomes 10. A later edit to 15
            // makes the array {5, 15, 20}.
            _table = (int[])Parameters[0];
            // The bounds are only stored and announced for binding; nothing in this class clamps
            // Value to them.
            MinValue = (int)Parameters[1];
            MaxValue = (int)Parameters[2];
            _selectedIdx = (int)Parameters[3];
            Value = _table[_selectedIdx];
        }

        /// <summary>
        /// Sends the entire Table, not just the edited entry, to SetBaseClassAmount.
        /// </summary>
        public override void SaveChanges() {
            if (!Value.Equals(firstValue))
                _db.BaseClass.SetBaseClassAmount(Table);
        }

        public override bool HasChanges() {
            return false;
        }

        protected override bool IsModelValid() {
            return true;
        }
    }
}
