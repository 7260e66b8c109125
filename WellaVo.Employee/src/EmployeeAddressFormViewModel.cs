/*
 * Shows an employee's address in a dialog form, either as one editable record or, in read-only
 * mode, as a pageable history of all that employee's addresses ordered by start date. InitModel
 * picks the mode: editing binds Address straight to EditObject, while read-only loads the history
 * and builds the previous/next commands that move Position through it. On save, UpdateAddress
 * turns an edit into a new address row dated today and closes the previously open one, so an
 * employee's address ranges follow each other. Country supplies the country list for the form, and
 * CheckForMandatoryData reports when there are none.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;

using System.Windows.Input;

using WPFLocalizeExtension.Extensions;

namespace WellaVo.Employee
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class EmployeeAddressFormViewModel : FormViewModelBase<EmployeeAddress>
    {
        /// <summary>
        /// Addresses of the employee ordered by FromDate, oldest first; filled only in read-only
        /// mode, so the paging members rely on InitModel having taken that path.
        /// </summary>
        private List<EmployeeAddress> history;

        /// <summary>
        /// Index into history of the shown record; -1 when the history is empty.
        /// </summary>
        private int position;

        private EmployeeAddress address;

        private ICommand prevRecordCommand;

        private ICommand nextRecordCommand;

        #region Private properties

        private string countriesRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CountriesRequiredNotificationMessage");

        #endregion Private properties

        #region Public properties

        public EmployeeAddress Address
        {
            get { return address; }
            set
            {
                if (Equals(address, value))
                    return;

                address = value;
                OnPropertyChanged(() => Address);
            }
        }

        public ICommand PrevRecordCommand
        {
            get { return prevRecordCommand; }
            set
            {
                if (Equals(prevRecordCommand, value))
                    return;

                prevRecordCommand = value;
                OnPropertyChanged(() => PrevRecordCommand);
            }
        }

        public ICommand NextRecordCommand
        {
            get { return nextRecordCommand; }
            set
            {
                if (Equals(nextRecordCommand, value))
                    return;

                nextRecordCommand = value;
                OnPropertyChanged(() => NextRecordCommand);
            }
        }

        public int Position
        {
            get { return position; }
            set
            {
                if (position == value)
                    return;

                // After the index changes, both commands re-evaluate CanExecute so the paging
                // buttons enable or disable at the ends; the casts need both commands to exist as
                // DelegateCommand, which is why InitModel creates them before it sets Position.
                SetProperty(ref position, value, () => Position);

                ((DelegateCommand)PrevRecordCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)NextRecordCommand).RaiseCanExecuteChanged();
            }
        }

        #endregion Public properties

        public ObservableCollection<Country> Country
        {
            get
            {
                // Each read queries the countries and loads them into the context, then returns
                // the context's local cache of tracked countries rather than a separate list.
                DbContext.Country.OrderByDescending(x => x.IsFavorite).ThenBy(x => x.Name).Load();

                return DbContext.Country.Local;
            }
        }

        #region Event handlers

        private void OnNextRecordCommand()
        {
            // Moves forward only while another record follows: with three records at Position 2
            // nothing happens, while at Position 1 it goes to 2 and shows that address.
            if (Position < history.Count - 1)
            {
                Position++;
                Address = history[Position];
            }
        }

        private void OnPrevRecordCommand()
        {
            // Stops at the oldest record, index 0.
            if (Position > 0)
            {
                Position--;
                Address = history[Position];
            }
        }

        #endregion Event handlers

        #region Data Handling methods

        public override void InitModel()
        {
            IsDetail = true;
            DialogResult = false;

            // Parameters[0] carries the employee id for this form.
            int employeeId = (int)Parameters[0];

            // In edit mode no history or commands are built, so the paging members stay unset.
            if (!IsReadOnly)
            {
                Address = EditObject;
                return;
            }

            DbContext.EmployeeAddress.Where(x => x.EmployeeId == employeeId).Load();
            history = new List<EmployeeAddress>(DbContext.EmployeeAddress.Local.Where(x => x.EmployeeId == employeeId).OrderBy(x => x.FromDate));

            // Commands are created before Position is set because the Position setter raises
            // CanExecuteChanged on them.
            PrevRecordCommand = new DelegateCommand(OnPrevRecordCommand, () => Position > 0);
            NextRecordCommand = new DelegateCommand(OnNextRecordCommand, () => Position < history.Count - 1);

            // Paging starts on the newest record, the last by FromDate. With no history no
            // record is shown.
            Position = history.Count - 1;

            if (Position >= 0)
                Address = history[Position];
        }

        public override void CheckForMandatoryData()
        {
            if (!Country.Any())
            {
                NotificationMessages.Add(countriesRequiredNotificationMessage);
            }
        }

        public override void SaveChanges()
        {
            // The employee id is stamped from the form parameter, so the saved address belongs to
            // the employee the form was opened for.
            EditObject.EmployeeId = (int)Parameters[0];

            DialogResult = true;

            if (!IsReadOnly)
            {
                UpdateAddress();
            }
        }

        protected void UpdateAddress()
        {
            // An update that changed nothing is left alone; any other case goes on to re-date the
            // record.
            if (DbContext.Entry(EditObject).State == EntityState.Unchanged && DataAction == DataAction.Update)
                return;

            // The FromDate from before this edit is kept to look up whether a row with that start
            // date already exists for the employee.
            DateTime? fromDate = EditObject.FromDate;

            EditObject.FromDate = DateTime.Today;
            EditObject.ThruDate = null;

            // When no row of this employee has the old FromDate, the edit becomes a new address
            // row; otherwise no row is added and the changed dates simply stay on EditObject.
            if (DbContext.EmployeeAddress.ToList().Find(x => x.EmployeeId == EditObject.EmployeeId && x.FromDate == fromDate) == null)
            {
                DbContext.EmployeeAddress.Add(EditObject);

                // The set is read again from the database, where the entity just added is not yet
                // stored, so the open address found here is the previous one; ending it the day
                // before today keeps the ranges apart, e.g. a new address starting today closes
                // the old one as of yesterday.
                var employeeAddress = DbContext.EmployeeAddress.ToList().Find(x => x.EmployeeId == EditObject.EmployeeId && x.ThruDate == null);

                if (employeeAddress != null)
                    employeeAddress.ThruDate = DateTime.Today.AddDays(-1);
            }
        }

        protected override bool IsModelValid()
        {
            // Entity Framework validation of the edited entity decides validity.
            if (DbContext.Entry(EditObject).GetValidationResult().IsValid)
                return true;

            string errorMessage = GetNotificationErrorMessage();

            // Any alert already shown under the InvalidData key is closed before the new one is
            // shown with that key.
            NotificationService.CloseAlert("InvalidData");
            NotificationService.ShowNotification(errorMessage, "NotificationInvalidData", "InvalidData");

            return false;
        }

        #endregion Data Handling methods
    }
}
