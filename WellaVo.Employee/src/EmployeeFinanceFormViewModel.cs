/*
 * View model for a form that edits or browses an employee's finance records (IBAN, BIC, validity
 * dates). In edit mode the form binds the passed EditObject directly. In read-only mode InitModel
 * loads all of the employee's finance rows, sorted by FromDate, into history and shows the newest
 * one. The previous and next commands then move Position through that list. Saving stamps the
 * record with today as its start date, trims the bank codes, and, when no stored row matches its
 * former start date, adds it as a new row and ends the open row the day before.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;

namespace WellaVo.Employee
{
	[Export,PartCreationPolicy(CreationPolicy.NonShared)]
	public class EmployeeFinanceFormViewModel : FormViewModelBase<EmployeeFinance>
	{
		#region Fields

		/// <summary>
		/// Filled only in read-only mode: this employee's rows in ascending FromDate order, indexed
		/// by position.
		/// </summary>
		private List<EmployeeFinance> history;
	    private int position;
		private EmployeeFinance finance;
        private System.Windows.Input.ICommand prevRecordCommand;
        private System.Windows.Input.ICommand nextRecordCommand;

		#endregion

		#region Model

	    public EmployeeFinance Finance
		{
            get { return this.finance; }
			set
			{
                if (object.Equals(this.finance, value))
					return;

                this.SetProperty(ref this.finance, value, () => this.Finance);
			}
		}

        public System.Windows.Input.ICommand PrevRecordCommand
        {
            get { return this.prevRecordCommand; }
            set
            {
                if (object.Equals(this.prevRecordCommand, value))
                    return;

                this.prevRecordCommand = value;
                OnPropertyChanged(() => this.PrevRecordCommand);
            }
        }

        public System.Windows.Input.ICommand NextRecordCommand
        {
            get { return this.nextRecordCommand; }
            set
            {
                if (object.Equals(this.nextRecordCommand, value))
                    return;

                this.nextRecordCommand = value;
                OnPropertyChanged(() => this.NextRecordCommand);
            }
        }

        /// <summary>
        /// The setter casts both commands to DelegateCommand, so it must only run after InitModel
        /// created them in read-only mode; edit mode never sets it.
        /// </summary>
        public int Position
        {
            get { return position; }
            set
            {
                if (position == value)
                    return;
                SetProperty(ref position, value, () => Position);
                //change command state
                ((Microsoft.Practices.Prism.Commands.DelegateCommand)PrevRecordCommand).RaiseCanExecuteChanged();
                ((Microsoft.Practices.Prism.Commands.DelegateCommand)NextRecordCommand).RaiseCanExecuteChanged();
            }
        }

        public override void InitModel()
        {
            IsDetail = true;
            DialogResult = false;
            // Parameters[0] must hold the employee id as a boxed int; both InitModel and
            // SaveChanges read it.
            int employeeId = (int)Parameters[0];
            if (!IsReadOnly)
            {
                // Edit mode ends here, so history stays null and both commands stay null.
                Finance = EditObject;
                return;
            }

            // Load brings every EmployeeFinance row into Local; the employee filter then runs in
            // memory.
            DbContext.EmployeeFinance.Load();
            history = DbContext.EmployeeFinance.Local.Where(x => x.EmployeeId == employeeId)
                .OrderBy(x => x.FromDate).ToList();

            PrevRecordCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(OnPrevRecordCommand, () => this.Position > 0);
            // With three rows, Position starts at 2, so Next is disabled and Previous is enabled
            // until Position reaches 0.
            NextRecordCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(OnNextRecordCommand, () => this.Position < this.history.Count - 1);
            // Position is set after both commands exist, because its setter raises
            // CanExecuteChanged on them. With no history rows, Position becomes -1 and no record
            // is shown.
            Position = history.Count - 1;
            Finance = history.Count > 0 ? history[Position] : null;
        }

        public override void SaveChanges()
        {
            // The employee id is copied before the read-only check, so EditObject gets it in both
            // modes.
            EditObject.EmployeeId = (int)Parameters[0];
            DialogResult = true;

            if (IsReadOnly)
                return;

            UpdateFinance();
        }

        protected void UpdateFinance()
        {
            // An unchanged entry in Edit mode is left as it is, so no new history row is made.
            if (DbContext.Entry(EditObject).State == EntityState.Unchanged && DataAction == DataAction.Edit)
                return;

            //das Finanzdatum wird immer als Änderungsdatum gesetzt
            DateTime? fromDate = EditObject.FromDate;
            // The earlier FromDate is kept in fromDate so the matching stored row can still be
            // found after today replaces it.
            EditObject.FromDate = DateTime.Today;
            EditObject.ThruDate = null;
            if (!String.IsNullOrEmpty(EditObject.Iban))
                EditObject.Iban = EditObject.Iban.Trim();
            if (!String.IsNullOrEmpty(EditObject.Bic))
                EditObject.Bic = EditObject.Bic.Trim();
            // A match means the record already exists under its old start date, so nothing is
            // added. Otherwise the record becomes a new history row.
            var finance = DbContext.EmployeeFinance.ToList().Find(x => x.EmployeeId == EditObject.EmployeeId && x.FromDate == fromDate);
            if (finance == null)
            {
                DbContext.EmployeeFinance.Add(EditObject);
                // The employee's first loaded row with no ThruDate is closed on the day before
                // today, so it ends right before the new row begins.
                EmployeeFinance finish = DbContext.EmployeeFinance.ToList().Find(x => x.EmployeeId == EditObject.EmployeeId && !x.ThruDate.HasValue);
                if (finish != null)
                    finish.ThruDate = DateTime.Today.AddDays(-1);
            }
        }

        protected override bool IsModelValid()
        {
            // Saving is allowed only when Entity Framework validation passes and
            // DisableSave(false) returns false.
            return DbContext.Entry(EditObject).GetValidationResult().IsValid && !DisableSave(false);
        }

        /// <summary>
        /// The bounds check matches the command's CanExecute, so the handler is also safe when it
        /// is invoked directly.
        /// </summary>
        private void OnPrevRecordCommand()
        {
            if (Position > 0)
            {
                Position--;
                Finance = history[Position];
            }
        }

        private void OnNextRecordCommand()
        {
            if (Position < history.Count - 1)
            {
                Position++;
                Finance = history[Position];
            }
        }
        #endregion
    }
}
