/*
 * Drives a dialog that moves a number plate to another vehicle, detaches it from its vehicle, or,
 * in read-only mode, steps through the plate's past assignments. InitModel takes the plate id from
 * Parameters[0] and loads either the plate's open assignment row (ThruDate null) or all of its
 * assignment rows ordered by FromDate. The Execute command searches vehicles through the
 * SearchVehicle stored procedure, and ItemSelected turns the picked row into CurrentVehicle, while
 * RemovePlate clears CurrentVehicle and restores it when unticked. SaveChanges then closes the
 * open assignment and, if another vehicle was chosen, adds a new open row, changing only entities
 * tracked by DbContext without calling its save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Fleet
{
    /// <summary>
    /// NonShared makes MEF create a fresh instance for each import, so fields such as plateNumberId
    /// and history belong to one dialog only.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class MovePlateFormViewModel : FormViewModelBase<VehicleInfoDetail>
    {
        #region HeaderVehicleInfo

        private string vehicleInfoText;
        public string VehicleInfoText
        {
            get
            {
                return vehicleInfoText;
            }
            set
            {
                // Ordinal equality returns before SetProperty when the text is unchanged, so no
                // change notification is raised; two nulls count as equal.
                if (string.Equals(vehicleInfoText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref vehicleInfoText, value);
            }
        }

        #endregion

        #region RemovePlate

        private bool removePlate;
        public bool RemovePlate
        {
            get
            {
                return removePlate;
            }
            set
            {
                if (removePlate == value)
                {
                    return;
                }

                // Ticking stores the chosen vehicle and clears CurrentVehicle, which SaveChanges
                // treats as a detach; unticking puts the stored vehicle back, so a selection
                // survives a tick and untick.
                SetProperty(ref removePlate, value);
                if (value)
                {
                    lastSelectedVehicle = CurrentVehicle;
                    CurrentVehicle = null;
                }
                else
                {
                    CurrentVehicle = lastSelectedVehicle;
                }
            }
        }

        #endregion

        #region PlateText

        private string plateText;
        public string PlateText
        {
            get
            {
                return plateText;
            }
            set
            {
                if (string.Equals(plateText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref plateText, value);
            }
        }

        #endregion

        #region HeaderText

        private string headerText;
        public string HeaderText
        {
            get
            {
                return headerText;
            }
            set
            {
                if (string.Equals(headerText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref headerText, value);
            }
        }

        #endregion

        #region CurrentVehicle

        private VehicleInfoDetail currentVehicle;
        /// <summary>
        /// Holds CurrentVehicle while RemovePlate is ticked; only the RemovePlate setter reads or
        /// writes it.
        /// </summary>
        private VehicleInfoDetail lastSelectedVehicle;
        public VehicleInfoDetail CurrentVehicle
        {
            get
            {
                return currentVehicle;
            }
            set
            {
                if (Equals(currentVehicle, value))
                {
                    return;
                }

                SetProperty(ref currentVehicle, value);
            }
        }

        #endregion

        #region CurrentVehicleNumberPlate

        private VehicleNumberPlate currentVehicleNumberPlate;
        public VehicleNumberPlate CurrentVehicleNumberPlate
        {
            get
            {
                return currentVehicleNumberPlate;
            }
            set
            {
                if (Equals(currentVehicleNumberPlate, value))
                {
                    return;
                }

                SetProperty(ref currentVehicleNumberPlate, value);
            }
        }

        #endregion

        #region PrevRecordCommand

        private ICommand prevRecordCommand;
        public ICommand PrevRecordCommand
        {
            get
            {
                return prevRecordCommand;
            }
            set
            {
                if (Equals(prevRecordCommand, value))
                {
                    return;
                }
                prevRecordCommand = value;
                OnPropertyChanged("PrevRecordCommand");
            }
        }

        #endregion

        #region NextRecordCommand

        private ICommand nextRecordCommand;
        public ICommand NextRecordCommand
        {
            get
            {
                return nextRecordCommand;
            }
            set
            {
                if (Equals(nextRecordCommand, value))
                {
                    return;
                }
                nextRecordCommand = value;
                OnPropertyChanged("NextRecordCommand");
            }
        }

        #endregion

        #region Position

        private int position;
        public int Position
        {
            get
            {
                return position;
            }
            set
            {
                if (position == value)
                {
                    return;
                }

                // Re-evaluates CanExecute so the Prev and Next buttons disable at either end of
                // history; the casts need both commands to exist as DelegateCommand, which is why
                // InitModel sets the field directly before creating them.
                SetProperty(ref position, value);
                ((DelegateCommand)PrevRecordCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)NextRecordCommand).RaiseCanExecuteChanged();
            }
        }

        #endregion

        #region ItemSelected

        private ICommand itemSelected;
        public ICommand ItemSelected
        {
            get
            {
                return itemSelected;
            }
            set
            {
                if (Equals(itemSelected, value))
                {
                    return;
                }
                itemSelected = value;
                OnPropertyChanged("ItemSelected");
            }
        }

        #endregion

        #region Execute

        private ICommand execute;
        public ICommand Execute
        {
            get
            {
                return execute;
            }
            set
            {
                if (Equals(execute, value))
                {
                    return;
                }
                execute = value;
                OnPropertyChanged("Execute");
            }
        }

        #endregion

        #region SelectedItem

        private VehicleActiveNoPlate selectedItem;
        public VehicleActiveNoPlate SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                if (Equals(selectedItem, value))
                {
                    return;
                }

                SetProperty(ref selectedItem, value);
            }
        }

        #endregion

        #region ComboText

        private string comboText;
        public string ComboText
        {
            get
            {
                return comboText;
            }
            set
            {
                if (string.Equals(comboText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref comboText, value);
            }
        }

        #endregion

        #region VehicleDetailList

        private ObservableCollection<VehicleActiveNoPlate> vehicleDetailList;
        public ObservableCollection<VehicleActiveNoPlate> VehicleDetailList
        {
            get
            {
                return vehicleDetailList;
            }
            set
            {
                if (Equals(vehicleDetailList, value))
                {
                    return;
                }

                SetProperty(ref vehicleDetailList, value);
            }
        }

        #endregion

        /// <summary>
        /// Id of the plate being edited, read from Parameters[0]; every assignment query here
        /// filters on it.
        /// </summary>
        private int plateNumberId;
        /// <summary>
        /// Filled only in read-only mode: all assignment rows of the plate sorted by FromDate,
        /// indexed by Position.
        /// </summary>
        private List<VehicleNumberPlate> history;

        public override void SaveChanges()
        {
            // Set before any return, so the read-only exit and every no-op path still report true.
            DialogResult = true;
            // if read-only then just exit
            if (IsReadOnly)
                return;

            // Detaches VehicleNumberPlate rows added by an earlier SaveChanges call on the same
            // context, so saving twice does not queue two new assignment rows.
            CancelAddedRecords(typeof(VehicleNumberPlate));
            // SingleOrDefault expects at most one open row per plate and throws if there are two.
            var plateBag = DbContext.VehicleNumberPlate.SingleOrDefault(x =>
                x.NumberPlateId == plateNumberId && x.ThruDate == null);
            if (plateBag == null)
            {
                // Placeholder used when the plate has no open assignment; it is never added to the
                // context.
                plateBag = new VehicleNumberPlate();
                plateBag.FromDate = DateTime.Today;
                plateBag.NumberPlateId = plateNumberId;
            }

            CurrentVehicleNumberPlate = plateBag;

            // If detach plate from this vehicle without attach to any vehicle.
            if (CurrentVehicleNumberPlate.VehicleId == 0
                && RemovePlate)
            {
                return;
            }

            if (CurrentVehicle == null || RemovePlate)
            {
                // A row that started before today ends yesterday, e.g. FromDate three days ago
                // gives ThruDate today minus one; a row that started today ends today, so ThruDate
                // never falls before FromDate.
                if (CurrentVehicleNumberPlate.FromDate < DateTime.Today)
                {
                    CurrentVehicleNumberPlate.ThruDate = DateTime.Today.AddDays(-1);
                }
                else
                {
                    CurrentVehicleNumberPlate.ThruDate = DateTime.Today;
                }
            }
            else
            {
                // If re-attach plate with the same vehicle.
                if (CurrentVehicleNumberPlate.VehicleId == CurrentVehicle.Id)
                {
                    return;
                }

                // The new assignment is a separate row, so the closing step below finds only the
                // stored open assignment.
                CurrentVehicleNumberPlate = new VehicleNumberPlate();
                CurrentVehicleNumberPlate.NumberPlateId = plateNumberId;
                CurrentVehicleNumberPlate.FromDate = DateTime.Today;
                CurrentVehicleNumberPlate.ThruDate = null;
                CurrentVehicleNumberPlate.VehicleId = CurrentVehicle.Id;
                // The new row is queued for insert only when the chosen vehicle has a non-zero Id.
                if (CurrentVehicleNumberPlate.VehicleId != 0)
                {
                    DbContext.VehicleNumberPlate.Add(CurrentVehicleNumberPlate);
                }

                var oldVehicle = DbContext.VehicleNumberPlate.ToList().Find(
                    x => x.NumberPlateId == plateNumberId && x.ThruDate == null);
                if (oldVehicle == null)
                {
                    return;
                }

                // Same date rule as the detach branch: yesterday for older rows, today for rows
                // started today.
                if (oldVehicle.FromDate < DateTime.Today)
                {
                    oldVehicle.ThruDate = DateTime.Today.AddDays(-1);
                }
                else
                {
                    oldVehicle.ThruDate = DateTime.Today;
                }
            }
        }

        public override void InitModel()
        {
            IsDetail = true;
            DialogResult = false;
            // Cleared before CurrentVehicle is set, so the form opens in attach mode.
            RemovePlate = false;
            PlateText = null;

            Execute = new DelegateCommand(OnExecute);
            ItemSelected = new DelegateCommand(OnItemSelected);
            VehicleDetailList = new ObservableCollection<VehicleActiveNoPlate>();

            // Parameters[0] must hold a boxed int, or the cast throws; ids of 0 or less skip the
            // plate lookup and leave PlateText null.
            plateNumberId = (int)Parameters[0];
            if (plateNumberId > 0)
            {
                // Single throws if no NumberPlate has this id.
                var plate = DbContext.NumberPlate.Single(x => x.Id == plateNumberId);
                PlateText = plate.Number;
            }

            if (IsReadOnly == false)
            {
                var currentPlate = DbContext.VehicleNumberPlate.SingleOrDefault(x =>
                    x.NumberPlateId == plateNumberId && x.ThruDate == null);

                if (currentPlate == null)
                {
                    currentPlate = new VehicleNumberPlate();
                    currentPlate.FromDate = DateTime.Today;
                    currentPlate.NumberPlateId = plateNumberId;
                }

                // If EditObject is the vehicle that already holds the plate, saving without
                // another choice reaches the same-vehicle return in SaveChanges and changes
                // nothing.
                CurrentVehicleNumberPlate = currentPlate;
                CurrentVehicle = EditObject;
            }
            else
            {
                // Load fills Local with every VehicleNumberPlate row, so the history is filtered
                // and sorted in memory.
                DbContext.VehicleNumberPlate.Load();
                history =
                    DbContext.VehicleNumberPlate.Local.Where(x => x.NumberPlateId == plateNumberId)
                        .OrderBy(x => x.FromDate).ToList();

                // Starts at the newest assignment. The field is set directly because the commands
                // the setter raises do not exist yet. A plate with no history gives -1 and shows
                // no assignment.
                position = history.Count - 1;
                PrevRecordCommand = new DelegateCommand(OnPrevRecordCommand, () => Position > 0);
                NextRecordCommand = new DelegateCommand(OnNextRecordCommand, () => Position < history.Count - 1);

                // With an empty history nothing is shown; SingleOrDefault gives a null vehicle if
                // no VehicleInfoDetail matches the row's VehicleId.
                if (history.Count > 0)
                {
                    CurrentVehicleNumberPlate = history[Position];
                    CurrentVehicle = DbContext.VehicleInfoDetail.SingleOrDefault(x => x.Id == CurrentVehicleNumberPlate.VehicleId);
                }
            }

            SetHeaderText();
            SetVehicleInfoText();
        }

        public MovePlateFormViewModel()
        {

        }

        private bool IsActivePlateAssignment(VehicleNumberPlate x)
        {
            return x.NumberPlateId == plateNumberId && x.ThruDate == null;
        }
        private void SetHeaderText()
        {
            var oldHeaderText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PlateNumber");
            // A null PlateText formats as empty text, leaving only the localized label and a
            // space.
            HeaderText = string.Format("{0} {1}", oldHeaderText, PlateText);
        }

        private void SetVehicleInfoText()
        {
            var oldHeaderText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PlateOnVehicle");
            var vehicleInfo = "-";
            if (EditObject != null)
            {
                // Reads EditObject, not CurrentVehicle, so the text keeps describing the vehicle
                // the dialog opened with during selection and history browsing.
                vehicleInfo = string.Format("{0}/{1}/{2}/{3}",
                    EditObject.BrandName,
                    EditObject.ModelName,
                    EditObject.VIN,
                    EditObject.Code);
            }

            // The localized value serves as the format string, receiving PlateText and the vehicle
            // info, which is "-" when there is no EditObject.
            VehicleInfoText = string.Format(oldHeaderText, PlateText, vehicleInfo);
        }

        private void OnItemSelected()
        {
            // Reloads the full VehicleInfoDetail by the search row's Id; an Id with no match sets
            // CurrentVehicle to null, which SaveChanges treats as a detach.
            if (SelectedItem != null)
            {
                CurrentVehicle = DbContext.VehicleInfoDetail.SingleOrDefault(x => x.Id == SelectedItem.Id);
            }
        }

        private void OnExecute()
        {
            // Null ComboText becomes empty so the stored procedure always gets a value; the result
            // replaces the whole list instead of updating the old collection.
            var text = ComboText ?? string.Empty;
            VehicleDetailList =
                new ObservableCollection<VehicleActiveNoPlate>(
                    DbContext.Database.SqlQuery<VehicleActiveNoPlate>("SearchVehicle @SearchText",
                        new SqlParameter("@SearchText", text)));
        }

        private void OnNextRecordCommand()
        {
            // Repeats the CanExecute test, so an invocation at the last index does nothing instead
            // of indexing past the end.
            if (Position < history.Count - 1)
            {
                Position++;
                CurrentVehicleNumberPlate = history[Position];
                CurrentVehicle = DbContext.VehicleInfoDetail.SingleOrDefault(x =>
                    x.Id == CurrentVehicleNumberPlate.VehicleId);
            }
        }

        private void OnPrevRecordCommand()
        {
            // Repeats the CanExecute test, so an invocation at index 0 does nothing.
            if (Position > 0)
            {
                Position--;
                CurrentVehicleNumberPlate = history[Position];
                CurrentVehicle = DbContext.VehicleInfoDetail.SingleOrDefault(x =>
                    x.Id == CurrentVehicleNumberPlate.VehicleId);
            }
        }

        protected void CancelAddedRecords(Type entityType)
        {
            foreach (var entry in DbContext.ChangeTracker.Entries())
            {
                // Matches the exact runtime type only, so entities of derived types stay attached;
                // detaching drops their pending inserts from the context.
                if (entry.Entity.GetType() == entityType && entry.State == EntityState.Added)
                {
                    entry.State = EntityState.Detached;
                }
            }
        }
    }
}
