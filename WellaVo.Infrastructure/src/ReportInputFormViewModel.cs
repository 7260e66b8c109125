/*
 * Keeps a from/to date pair for a report dialog, defaulting to yesterday through today;
 * SaveChanges marks the dialog accepted and returns both dates.
 */
using System;
using WellaVo.Resources;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Each MEF import gets its own instance, so dates picked in one dialog don't carry into
    /// another.
    /// </summary>
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    [System.ComponentModel.Composition.Export]
    public class ReportInputFormViewModel : FormViewModelBase<object>
    {
        public ReportInputFormViewModel()
            : base()
        {
        }

        /// <summary>
        /// Set once per instance: created on day 10, the range starts on day 9.
        /// </summary>
        private DateTime  _FromDate = DateTime.Today.AddDays(-1);
        public DateTime FromDate
        {
            get
            {
                return _FromDate;
            }

            set
            {
                if (_FromDate == value)
                    return;
                _FromDate = value;
                OnPropertyChanged(() => FromDate);
            }
        }

        private DateTime _ToDate = DateTime.Today;
        public DateTime ToDate
        {
            get
            {
                return _ToDate;
            }

            set
            {
                if (_ToDate == value)
                    return;
                _ToDate = value;
                OnPropertyChanged(() => ToDate);
            }
        }
        public override void InitModel()
        {
            DialogResult = false;
        }

        public override void SaveChanges()
        {
            DialogResult = true;
            // Item1 is FromDate and Item2 is ToDate.
            ReturnValue =new Tuple<DateTime, DateTime>(FromDate, ToDate);
        }
    }
}
