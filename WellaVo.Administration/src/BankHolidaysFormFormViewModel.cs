/*
 * Lets the user pick the bank holidays of one year on a calendar and stores the picked dates.
 * InitModel loads that year's holidays into the context and copies their dates into SelectedDates,
 * which the view edits. SaveChanges then compares the context's Local holidays with SelectedDates:
 * it deletes entities whose date was unpicked and adds entities for newly picked dates. Reset
 * replaces the selection with an empty collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class BankHolidaysFormFormViewModel : FormViewModelBase<BankHolidays>
    {
        private int year;
        private DelegateCommand resetCommand;
        private ObservableCollection<DateTime> selectedDates;
        private DateTime startDate;
        private DateTime endDate;
        private DateTime displayDate;

        public string Culture => CultureInfo.CurrentCulture.Name;
        public DelegateCommand ResetCommand
        {
            get { return resetCommand; }
            set
            {
                if (Equals(resetCommand, value)) return;
                resetCommand = value;
                OnPropertyChanged(() => ResetCommand);
            }
        }

        public ObservableCollection<DateTime> SelectedDates
        {
            get { return selectedDates; }
            set
            {
                if (Equals(selectedDates, value)) return;
                selectedDates = value;
                OnPropertyChanged(() => SelectedDates);
            }
        }

        public DateTime StartDate
        {
            get { return startDate; }
            set
            {
                if (startDate == value) return;
                startDate = value;
                OnPropertyChanged(() => StartDate);
            }
        }

        public DateTime EndDate
        {
            get { return endDate; }
            set
            {
                if (endDate == value) return;
                endDate = value;
                OnPropertyChanged(() => EndDate);
            }
        }

        public DateTime DisplayDate
        {
            get { return displayDate; }
            set
            {
                if (displayDate == value) return;
                displayDate = value;
                OnPropertyChanged(() => DisplayDate);
            }
        }

        public override void InitModel()
        {
            IsDetail = false;
            DialogResult = false;
            ResetCommand = new DelegateCommand(OnResetCommandExecute);
            SelectedDates = new ObservableCollection<DateTime>();

            // Parameters[0] must hold a boxed int year, otherwise the cast throws. That year
            // limits both the query and the calendar range, January 1 through December 31.
            year = (int) Parameters[0];
            DbContext.BankHolidays.Where(x => x.Date.Year == year).Load();
            var dates = new ObservableCollection<DateTime>();
            foreach (var holidays in DbContext.BankHolidays.Local)
            {
                dates.Add(holidays.Date);
            }
            SelectedDates = dates;
            StartDate = new DateTime(year,1,1);
            EndDate = new DateTime(year,12,31);
            DisplayDate = new DateTime(year, 1, 1);
        }

        public override void SaveChanges()
        {
            var removing = new List<BankHolidays>();
            foreach (var holidays in DbContext.BankHolidays.Local)
            {
                // Dates are compared with DateTime equality, so a selected date carrying a
                // different time of day would not match a stored holiday on the same day.
                if (!SelectedDates.Contains(holidays.Date))//delete holiday
                    removing.Add(holidays);
            }
            if(removing.Count>0)//remove holidays
                DbContext.BankHolidays.RemoveRange(removing);

            // Example: stored Jan 1 and May 1, selected Jan 1 and Apr 23. May 1 was removed above,
            // Jan 1 is skipped here and Apr 23 is added as a new entity.
            foreach (var newDate in SelectedDates)
            {
                // SingleOrDefault throws if two local holidays share the same date.
                if(DbContext.BankHolidays.Local.SingleOrDefault(x=>x.Date == newDate)!=null)
                    continue;
                var newHoliday = new BankHolidays {Date = newDate};
                DbContext.BankHolidays.Add(newHoliday);
            }
            // Persists through the context directly rather than through base.SaveChanges.
            DbContext.SaveChanges();
        }

        /// <summary>
        /// Every date selection is accepted.
        /// </summary>
        protected override bool IsModelValid()
        {
            return true;
        }


        private void OnResetCommandExecute()
        {
            // A new empty collection replaces the old one so the bound calendar is reset. Saving
            // afterwards would delete every holiday loaded for the year.
            SelectedDates = new ObservableCollection<DateTime>();
            OnPropertyChanged(() => SelectedDates);
        }
    }
}
