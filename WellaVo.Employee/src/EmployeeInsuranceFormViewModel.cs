/*
 * Manages one employee's insurance records, with a read-only history mode and an edit mode.
 * Read-only mode loads the employee's records sorted by FromDate and pages through them with
 * previous and next commands. Edit mode exposes EditObject. On save, the edited record is dated
 * from today. If no record has its old start date, it is also added, and the open record is ended
 * the day before. InitModel creates both commands before setting Position, because the Position
 * setter casts them to DelegateCommand and refreshes them.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Employee
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EmployeeInsuranceFormViewModel : FormViewModelBase<EmployeeInsurance>
    {
        /// <summary>
        /// Insurance records of the employee in ascending FromDate order; only read-only mode fills
        /// it.
        /// </summary>
        private List<EmployeeInsurance> history;
        private int position;
        private EmployeeInsurance insurance;
        private ICommand _prevRecordCommand;
        private ICommand _nextRecordCommand;

        public EmployeeInsurance Insurance
        {
            get => insurance;
            set
            {
                if (Equals(insurance, value))
                    return;
                insurance = value;
                OnPropertyChanged(nameof(Insurance));
            }
        }

        public ICommand PrevRecordCommand
        {
            get => _prevRecordCommand;
            set
            {
                if (Equals(_prevRecordCommand, value))
                    return;
                _prevRecordCommand = value;
                OnPropertyChanged(nameof(PrevRecordCommand));
            }
        }

        public ICommand NextRecordCommand
        {
            get => _nextRecordCommand;
            set
            {
                if (Equals(_nextRecordCommand, value))
                    return;
                _nextRecordCommand = value;
                OnPropertyChanged(nameof(NextRecordCommand));
            }
        }

        public int Position
        {
            get => position;
            set
            {
                if (position == value)
                    return;
                // Refreshing the commands re-evaluates Position > 0 and Position < Count - 1 for
                // the view.
                SetProperty(ref position, value);
                ((DelegateCommand)PrevRecordCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)NextRecordCommand).RaiseCanExecuteChanged();
            }
        }

        public override void InitModel()
        {
            IsDetail = true;
            DialogResult = false;
            // The first parameter must be a boxed int employee id.
            var employeeId = (int)Parameters[0];
            if (!IsReadOnly)
            {
                Insurance = EditObject;
                return;
            }
            // All insurance rows are loaded, then filtered and sorted in memory over Local.
            DbContext.EmployeeInsurance.Load();
            history = DbContext.EmployeeInsurance.Local.Where(x => x.EmployeeId == employeeId).OrderBy(x => x.FromDate).ToList();
            PrevRecordCommand = new DelegateCommand(OnPrevRecordCommand, () => Position > 0);
            NextRecordCommand = new DelegateCommand(OnNextRecordCommand, () => Position < history.Count - 1);
            // Example: 4 records give Position 3. With none, Position becomes -1, so both commands
            // stay disabled because -1 > 0 and -1 < -1 are false, and the next line sets Insurance
            // to null instead of indexing.
            Position = history.Count - 1;
            Insurance = history.Count > 0 ? history[Position] : null;
        }

        public override void SaveChanges()
        {
            // Set before UpdateFinance, whose lookups match on EditObject.EmployeeId.
            EditObject.EmployeeId = (int)Parameters[0];
            DialogResult = true;
            if (!IsReadOnly)
                UpdateFinance();
        }

        /// <summary>
        /// Returns early for an unchanged entity saved with DataAction.Changed. Otherwise it
        /// re-dates EditObject to start today with no end. It adds the record only when no stored
        /// record of the employee has its old FromDate, then closes the open one.
        /// </summary>
        protected void UpdateFinance()
        {
            // Do not update anything if we just save unchanged results
            if (DbContext.Entry(EditObject).State == EntityState.Unchanged && DataAction == DataAction.Changed)
                return;
            // Mark insurance as valid since now
            var buffFromDate = EditObject.FromDate;
            // The old FromDate was saved just above because the duplicate lookup needs it after
            // this overwrite.
            EditObject.FromDate = DateTime.Today;
            EditObject.ThruDate = null;
            // Create new record if there is no same record
            if (DbContext.EmployeeInsurance.ToList().Find(x => x.EmployeeId == EditObject.EmployeeId && x.FromDate == buffFromDate) == null)
            {
                // Add new EmployeeInsurance record
                DbContext.EmployeeInsurance.Add(EditObject);
                // Find last valid record
                var currentRecord = DbContext.EmployeeInsurance.ToList().Find(x => x.EmployeeId == EditObject.EmployeeId && x.ThruDate == null);
                // Mark last valid insurance record as invalid
                if (currentRecord != null)
                    currentRecord.ThruDate = DateTime.Today.AddDays(-1);
            }
        }

        protected override bool IsModelValid()
        {
            // Valid only when Entity Framework's validation of EditObject has no errors.
            return DbContext.Entry(EditObject).GetValidationResult().IsValid;
        }

        private void OnNextRecordCommand()
        {
            // Protects the index even if the command is invoked while disabled.
            if (Position >= history.Count - 1)
                return;
            Position++;
            Insurance = history[Position];
        }

        private void OnPrevRecordCommand()
        {
            if (Position <= 0)
                return;
            Position--;
            Insurance = history[Position];
        }
    }
}
