/*
 * Holds the display settings for one telematics value as bindable properties: colors and labels
 * for true and false states, a display-only color, numeric lower and upper bounds for critical,
 * normal, danger and main ranges, a percent flag, and a collection of statuses. Every setter
 * compares the new value with the stored one and returns early when they match. Otherwise it
 * stores the value and calls OnPropertyChanged with the property's name, so bound views refresh
 * only on real changes. The constructor sets Type to 1 and creates an empty Statuses collection,
 * so a new instance does not start with a null collection.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Media;
using WellaVo.Data;
using WellaVo.Data.Models;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Adds change notification to EntityBase; each property below follows the same compare, store,
    /// notify pattern.
    /// </summary>
    public class ExtendedTelematicsServiceSettings : EntityBase, INotifyPropertyChanged
    {
        public ExtendedTelematicsServiceSettings()
        {
            // This goes through the setter. Because _type starts at 0 and 0 differs from 1,
            // OnPropertyChanged runs, but no handler can be subscribed yet, so nothing is raised.
            Type = 1;
            Statuses = new ObservableCollection<TelematicsStatus>();
        }

        private int _type;
        public int Type
        {
            get
            {
                return _type;
            }
            set
            {
                // Plain integer comparison, so assigning 1 again after construction raises no
                // event.
                if (_type == value)
                {
                    return;
                }

                _type = value;
                OnPropertyChanged("Type");
            }
        }

        private Color? _falseColor;
        /// <summary>
        /// Required works with the nullable type: a DataAnnotations validator reports this property
        /// while it is null. The setter itself still accepts null.
        /// </summary>
        [Required]
        public Color? FalseColor
        {
            get
            {
                return _falseColor;
            }
            set
            {
                // Equals(object, object) treats two nulls as equal and null against any color as
                // different. Two colors are compared through Color's own equality.
                if (Equals(_falseColor, value))
                {
                    return;
                }

                _falseColor = value;
                OnPropertyChanged("FalseColor");
            }
        }

        private string _falseDisplayValue;
        [Required]
        public string FalseDisplayValue
        {
            get
            {
                return _falseDisplayValue;
            }
            set
            {
                // An ordinal comparison is case-sensitive, so changing "On" to "on" counts as a
                // change and raises the event. Null compared with null counts as equal.
                if (string.Equals(_falseDisplayValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                _falseDisplayValue = value;
                OnPropertyChanged("FalseDisplayValue");
            }
        }

        private Color? _trueColor;
        [Required]
        public Color? TrueColor
        {
            get
            {
                return _trueColor;
            }
            set
            {
                if (Equals(_trueColor, value))
                {
                    return;
                }

                _trueColor = value;
                OnPropertyChanged("TrueColor");
            }
        }

        private string _trueDisplayValue;
        [Required]
        public string TrueDisplayValue
        {
            get
            {
                return _trueDisplayValue;
            }
            set
            {
                if (string.Equals(_trueDisplayValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                _trueDisplayValue = value;
                OnPropertyChanged("TrueDisplayValue");
            }
        }

        private Color? _displayOnlyColor;
        [Required]
        public Color? DisplayOnlyColor
        {
            get
            {
                return _displayOnlyColor;
            }
            set
            {
                if (Equals(_displayOnlyColor, value))
                {
                    return;
                }

                _displayOnlyColor = value;
                OnPropertyChanged("DisplayOnlyColor");
            }
        }

        /// <summary>
        /// The range bounds are stored one at a time, so setting a lower and upper pair produces
        /// two separate notifications, and listeners may see the new lower with the old upper in
        /// between.
        /// </summary>
        private double _criticalLower;
        public double CriticalLower
        {
            get
            {
                return _criticalLower;
            }
            set
            {
                // With double ==, NaN never equals NaN, so assigning NaN again raises the event
                // every time. Also 0.0 == -0.0, so switching from 0.0 to -0.0 is ignored and the
                // old zero is kept.
                if (_criticalLower == value)
                {
                    return;
                }

                _criticalLower = value;
                OnPropertyChanged("CriticalLower");
            }
        }

        private double _criticalUpper;
        public double CriticalUpper
        {
            get
            {
                return _criticalUpper;
            }
            set
            {
                if (_criticalUpper == value)
                {
                    return;
                }

                _criticalUpper = value;
                OnPropertyChanged("CriticalUpper");
            }
        }

        /// <summary>
        /// Same null-aware color pattern as FalseColor, applied to the critical range.
        /// </summary>
        private Color? _criticalColor;
        [Required]
        public Color? CriticalColor
        {
            get
            {
                return _criticalColor;
            }
            set
            {
                if (Equals(_criticalColor, value))
                {
                    return;
                }

                _criticalColor = value;
                OnPropertyChanged("CriticalColor");
            }
        }

        /// <summary>
        /// NormalLower and NormalUpper share the double comparison rules described for
        /// CriticalLower.
        /// </summary>
        private double _normalLower;
        public double NormalLower
        {
            get
            {
                return _normalLower;
            }
            set
            {
                if (_normalLower == value)
                {
                    return;
                }

                _normalLower = value;
                OnPropertyChanged("NormalLower");
            }
        }

        private double _normalUpper;
        public double NormalUpper
        {
            get
            {
                return _normalUpper;
            }
            set
            {
                if (_normalUpper == value)
                {
                    return;
                }

                _normalUpper = value;
                OnPropertyChanged("NormalUpper");
            }
        }

        private Color? _normalColor;
        [Required]
        public Color? NormalColor
        {
            get
            {
                return _normalColor;
            }
            set
            {
                if (Equals(_normalColor, value))
                {
                    return;
                }

                _normalColor = value;
                OnPropertyChanged("NormalColor");
            }
        }

        /// <summary>
        /// DangerLower and DangerUpper follow the same independent-bound pattern, including the NaN
        /// and signed-zero behavior.
        /// </summary>
        private double _dangerLower;
        public double DangerLower
        {
            get
            {
                return _dangerLower;
            }
            set
            {
                if (_dangerLower == value)
                {
                    return;
                }

                _dangerLower = value;
                OnPropertyChanged("DangerLower");
            }
        }

        private double _dangerUpper;
        public double DangerUpper
        {
            get
            {
                return _dangerUpper;
            }
            set
            {
                if (_dangerUpper == value)
                {
                    return;
                }

                _dangerUpper = value;
                OnPropertyChanged("DangerUpper");
            }
        }

        private Color? _dangerColor;
        [Required]
        public Color? DangerColor
        {
            get
            {
                return _dangerColor;
            }
            set
            {
                if (Equals(_dangerColor, value))
                {
                    return;
                }

                _dangerColor = value;
                OnPropertyChanged("DangerColor");
            }
        }

        /// <summary>
        /// MainLower and MainUpper are stored the same way; nothing in this class relates them to
        /// the other ranges.
        /// </summary>
        private double _mainLower;
        public double MainLower
        {
            get
            {
                return _mainLower;
            }
            set
            {
                if (_mainLower == value)
                {
                    return;
                }

                _mainLower = value;
                OnPropertyChanged("MainLower");
            }
        }

        private double _mainUpper;
        public double MainUpper
        {
            get
            {
                return _mainUpper;
            }
            set
            {
                if (_mainUpper == value)
                {
                    return;
                }

                _mainUpper = value;
                OnPropertyChanged("MainUpper");
            }
        }

        /// <summary>
        /// Boolean flag; assigning the current value again is skipped.
        /// </summary>
        private bool _isPercent;
        public bool IsPercent
        {
            get
            {
                return _isPercent;
            }
            set
            {
                if (_isPercent == value)
                {
                    return;
                }

                _isPercent = value;
                OnPropertyChanged("IsPercent");
            }
        }

        private ObservableCollection<TelematicsStatus> _statuses;
        public ObservableCollection<TelematicsStatus> Statuses
        {
            get
            {
                return _statuses;
            }
            set
            {
                // ObservableCollection does not override Equals, so this is a reference check. A
                // different collection holding the same items still raises the event. Adding or
                // removing items raises the collection's own CollectionChanged, not
                // PropertyChanged for Statuses.
                if (Equals(_statuses, value))
                {
                    return;
                }

                _statuses = value;
                OnPropertyChanged("Statuses");
            }
        }

        /// <summary>
        /// The attribute targets the event's backing delegate field, so subscribers are left out
        /// when the object is binary-serialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual, so derived types can add behavior around notification. Callers pass the
        /// property name as a string literal, so renaming a property means updating its literal
        /// too, or bindings will stop refreshing.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler unsubscribed on another thread
            // between the null check and the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
            {
                // The sender is this instance, and the arguments carry only the name of the
                // property that changed, not its old or new value.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
