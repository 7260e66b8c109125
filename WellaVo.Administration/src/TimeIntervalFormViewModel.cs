/*
 * Edit form for a setup entry that holds a whole count of a time unit; the entry name and the unit
 * arrive as the first two parameters. InitModel sets the unit, loads the entry, chooses bounds for
 * the unit and then parses the stored text into Value. The unit must be set before Value, because
 * every change to Value recomputes the localized Resource text from TimeInterval. Resource is a
 * unit name, or for SpecificDay an ordinal suffix for the chosen day. SaveChanges writes Value
 * back as text, and IsModelValid checks it against both bounds inclusively.
 */
namespace WellaVo.Administration
{
    using System;
    using System.ComponentModel.Composition;
    using System.Linq;
    using WellaVo.Infrastructure;
    using WellaVo.Data.Models;
    using WPFLocalizeExtension.Extensions;

    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class TimeIntervalFormViewModel : FormViewModelBase<Setup>
    {
        private int value;

        private string resource;

        private int maxValue;

        private int minValue;

        /// <summary>
        /// Set once in InitModel from the second parameter; it decides both the bounds and how
        /// Resource is built.
        /// </summary>
        private TimeIntervalsEnum timeInterval;

        public int Value
        {
            get
            {
                return this.value;
            }

            set
            {
                if (this.value == value)
                {
                    return;
                }

                this.value = value;
                OnPropertyChanged("Value");
                // Resource depends on Value only for SpecificDay, but it is refreshed on every
                // change so the label keeps up with the number.
                Resource = SetResource();
            }
        }

        public string Resource
        {
            get
            {
                return this.resource;
            }

            set
            {
                if (string.Equals(this.resource, value))
                {
                    return;
                }

                this.resource = value;
                OnPropertyChanged("Resource");
            }
        }

        public int MaxValue
        {
            get
            {
                return this.maxValue;
            }

            set
            {
                if (this.maxValue == value)
                {
                    return;
                }

                this.maxValue = value;
                OnPropertyChanged("MaxValue");
            }
        }

        public int MinValue
        {
            get
            {
                return this.minValue;
            }

            set
            {
                if (this.minValue == value)
                {
                    return;
                }

                this.minValue = value;
                OnPropertyChanged("MinValue");
            }
        }

        public TimeIntervalsEnum TimeInterval
        {
            get
            {
                return this.timeInterval;
            }

            set
            {
                if (this.timeInterval == value)
                {
                    return;
                }

                this.timeInterval = value;
                OnPropertyChanged("TimeInterval");
            }
        }

        public override void InitModel()
        {
            var resourceName = Parameters[0] as string;

            // Parameters[1] must hold a value that unboxes to TimeIntervalsEnum, or this cast
            // throws InvalidCastException.
            TimeInterval = (TimeIntervalsEnum)Parameters[1];

            // SingleOrDefault throws if more than one entry matches the name when case is ignored.
            this.EditObject = DbContext.Setup.SingleOrDefault(x => string.Compare(resourceName, x.Name, ignoreCase: true) == 0);

            // The minimum is 1 for each listed unit. Seconds and Minutes share a maximum of 60,
            // and Days and SpecificDay share 31, so a day of the month can be at most 31.
            switch (TimeInterval)
            {
                case TimeIntervalsEnum.Seconds:
                case TimeIntervalsEnum.Minutes:
                    MaxValue = 60;
                    MinValue = 1;
                    break;

                case TimeIntervalsEnum.Hours:
                    MaxValue = 24;
                    MinValue = 1;
                    break;

                case TimeIntervalsEnum.Days:
                case TimeIntervalsEnum.SpecificDay:
                    MaxValue = 31;
                    MinValue = 1;
                    break;
            }
            
            int iValue = 0;

            if (int.TryParse(EditObject.Value, out iValue))
            {
                Value = iValue;
            }
        }

        public override void SaveChanges()
        {
            EditObject.Value = Value.ToString();
            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            // Both bounds count as valid: for Hours, 1 and 24 pass, while 0 and 25 do not.
            return Value >= MinValue && Value <= MaxValue ? true : false;
        }

        private string SetResource()
        {
            string resource;

            // Units other than SpecificDay use the enum member's own name as the resource key; for
            // example, Hours looks up "WellaVo.Resources:Strings:Hours".
            if (TimeInterval != TimeIntervalsEnum.SpecificDay)
            {
                resource = LocExtension.GetLocalizedValue<string>(String.Format("WellaVo.Resources:Strings:{0}", TimeInterval));
            }
            else
            {
                // The suffix follows the day's last digit, with 11 to 13 left to the default: 22
                // gives "nd" and 23 gives "rd", while 12 and 13 fall through to "th".
                switch (Value)
                {
                    case 1:
                    case 21:
                    case 31:
                        resource = LocExtension.GetLocalizedValue<string>(String.Format("WellaVo.Resources:Strings:{0}", "st"));
                        break;

                    case 2:
                    case 22:
                        resource = LocExtension.GetLocalizedValue<string>(String.Format("WellaVo.Resources:Strings:{0}", "nd"));
                        break;

                    case 3:
                    case 23:
                        resource = LocExtension.GetLocalizedValue<string>(String.Format("WellaVo.Resources:Strings:{0}", "rd"));
                        break;

                    default:
                        resource = LocExtension.GetLocalizedValue<string>(String.Format("WellaVo.Resources:Strings:{0}", "th"));
                        break;
                }
            }

            return resource;
        }
    }
}
