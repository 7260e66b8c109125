/*
 * Drives a dialog for one employee's identity documents. In read-only mode it loads that
 * employee's identity records, sorted by start date, and pages through them with previous and next
 * commands. In edit mode it shows the edited object, and on save it dates that object from today.
 * If no record has the object's old start date, it also adds the object and ends the record that
 * is still open. The employee id comes from Parameters[0]. InitModel must create the commands
 * before Position changes, because the Position setter uses both commands.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using WPFLocalizeExtension.Extensions;


namespace WellaVo.Employee
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class EmployeeIdentityFormViewModel : FormViewModelBase<EmployeeIdent>
    {
        /// <summary>
        /// Records of one employee sorted by ascending FromDate, so the newest record is at Count -
        /// 1; filled only in read-only mode, so the navigation handlers depend on it.
        /// </summary>
        private List<EmployeeIdent> history;
        /// <summary>
        /// Index into history of the record shown in Identity.
        /// </summary>
        private int position;
        private EmployeeIdent identity;
        /// <summary>
        /// Localized header texts set by SetHeaderTexts.
        /// </summary>
        private string _employeeIdentification;
        private string _drivingCard;
        private string _drivingLicense;
        private ICommand _prevRecordCommand;
        private ICommand _nextRecordCommand;

        public string EmployeeIdentification
        {
            get => _employeeIdentification;
            set
            {
                // Ordinal comparison skips the change notification when the same text is set
                // again.
                if(string.Equals(_employeeIdentification, value, StringComparison.Ordinal))
                    return;
                _employeeIdentification = value;
                OnPropertyChanged(nameof(EmployeeIdentification));
            }
        }
        
        public string DrivingCard
        {
            get => _drivingCard;
            set
            {
                if(string.Equals(_drivingCard, value, StringComparison.Ordinal))
                    return;
                _drivingCard = value;
                OnPropertyChanged(nameof(DrivingCard));
            }
        }
        
        public string DrivingLicense
        {
            get => _drivingLicense;
            set
            {
                if(string.Equals(_drivingLicense, value, StringComparison.Ordinal))
                    return;
                _drivingLicense = value;
                OnPropertyChanged(nameof(DrivingLicense));
            }
        }

        public EmployeeIdent Identity
        {
            get => identity;
            set
            {
                if(Equals(identity, value))
                    return;
                SetProperty(ref identity, value);
            }
        }

        public ICommand PrevRecordCommand
        {
            get => _prevRecordCommand;
            set
            {
                if(Equals(_prevRecordCommand, value))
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
                if(Equals(_nextRecordCommand, value))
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
                if(position == value)
                    return;
                // Both commands must already exist, because calling RaiseCanExecuteChanged through
                // a null reference throws; the refresh makes the view re-check Position > 0 and
                // Position < Count - 1.
                SetProperty(ref position, value);
                ((DelegateCommand)PrevRecordCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)NextRecordCommand).RaiseCanExecuteChanged();
            }
        }

        public override void InitModel()
        {
            SetHeaderTexts();
            IsDetail = true;
            DialogResult = false;
            // The first parameter is the employee id, unboxed as int, so any other type throws
            // here.
            var employeeId = (int) Parameters[0];
            // Edit mode shows the object being edited and builds no history or commands.
            if(!IsReadOnly)
            {
                Identity = EditObject;
                return;
            }
            // Load brings all identity rows into the context; the filter and sort then run in
            // memory over Local.
            DbContext.EmployeeIdent.Load();
            history = DbContext.EmployeeIdent.Local.Where(x => x.EmployeeId == employeeId).OrderBy(x => x.FromDate).ToList();
            // Initialize commands
            PrevRecordCommand = new DelegateCommand(OnPrevRecordCommand, () => Position > 0);
            NextRecordCommand = new DelegateCommand(OnNextRecordCommand, () => Position < history.Count - 1);
            // Move the position to the end
            Position = Math.Max(history.Count - 1, 0);
            Identity = history.ElementAtOrDefault(Position);
        }

        public override void SaveChanges()
        {
            // EmployeeId is set before UpdateFinance because its lookups match records by
            // EditObject.EmployeeId.
            EditObject.EmployeeId = (int) Parameters[0];
            DialogResult = true;
            if(!IsReadOnly)
                UpdateFinance();
        }

        /// <summary>
        /// Skips unchanged entities saved with DataAction.Changed. Otherwise it makes EditObject
        /// open-ended from today. When no stored record of the employee has the old FromDate, it
        /// adds EditObject and ends the open record (ThruDate null) the day before today.
        /// </summary>
        protected void UpdateFinance()
        {
            // Do not update anything if we just save unchanged results
            if (DbContext.Entry(EditObject).State == EntityState.Unchanged && DataAction == DataAction.Changed)
                return;
            // Mark identity as valid since now
            var buffFromDate = EditObject.FromDate;
            // The previous FromDate is kept in buffFromDate first, because the lookup for an
            // existing record needs it after this overwrite.
            EditObject.FromDate = DateTime.Today;
            EditObject.ThruDate = null;
            // Create new record if there is no same record
            if (DbContext.EmployeeIdent.ToList().Find(x => x.EmployeeId == EditObject.EmployeeId && x.FromDate == buffFromDate) == null)
            {
                // Add new identity record
                DbContext.EmployeeIdent.Add(EditObject);
                // Find last valid record
                var currentRecord = DbContext.EmployeeIdent.ToList().Find(x => x.EmployeeId == EditObject.EmployeeId && x.ThruDate == null);
                // Mark last valid identity record as invalid
                if (currentRecord != null) 
                    currentRecord.ThruDate = DateTime.Today.AddDays(-1);
            }
        }

        protected override bool IsModelValid()
        {
            // True only when Entity Framework's validation of EditObject reports no errors.
            return DbContext.Entry(EditObject).GetValidationResult().IsValid;
        }

        private void SetHeaderTexts()
        {
            // Each label is read from the resources by key, once per InitModel.
            EmployeeIdentification = "WellaVo.Resources:Strings:Identification".GetLocalizedValue<string>();
            DrivingLicense = "WellaVo.Resources:Strings:DrivingLicense".GetLocalizedValue<string>();
            DrivingCard = "WellaVo.Resources:Strings:DrivingCard".GetLocalizedValue<string>();
        }

        private void OnNextRecordCommand()
        {
            // Guards the bound even if the command runs while disabled; Position changes before
            // Identity so the commands refresh first.
            if (Position >= history.Count - 1) 
                return;
            Position++;
            Identity = history[Position];
        }

        private void OnPrevRecordCommand()
        {
            if (Position <= 0) 
                return;
            Position--;
            Identity = history[Position];
        }
    }
}
