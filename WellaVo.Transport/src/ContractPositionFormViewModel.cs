/*
 * Drives the edit dialog for a contract position and its parcels, working on entities tracked by
 * the form base's shared DbContext. InitModel must run first. It sets up the parcels (a default
 * parcel No 1 for a new position), the loading and unloading point lists, and the commands that
 * SelectedItem later notifies. Adding, editing and deleting a parcel each open a nested
 * FormController dialog on the same DbContext, and generation splits the position's cargo over a
 * count entered in a prompt. IsModelValid refuses parcels that carry more cargo than the position,
 * and cancelling restores parcels replaced by generation and drops an untouched default parcel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Globalization;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using Microsoft.Practices.Prism.Mvvm;
using Telerik.Windows.Controls;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Transport {
    /// <summary>
    /// NonShared gives every import its own instance, so the parcel state held in the fields below
    /// belongs to one dialog only.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ContractPositionFormViewModel : FormViewModelBase<ContractPosition> {
        /// <summary>
        /// Highest parcel number handed out so far. A new parcel gets this value + 1; it advances
        /// when the add dialog is confirmed, and follows generated and deleted parcels.
        /// </summary>
        private int lastNoUsed = 0;
        /// <summary>
        /// Snapshot of the parcels taken just before a generation replaces them.
        /// CancelDetailChanges puts it back into the context while it is non-null.
        /// </summary>
        private ObservableCollection<Parcel> temp = null;
        /// <summary>
        /// Outside create mode, each list leaves out the point chosen on the other side, so one
        /// point cannot be both loading and unloading point.
        /// </summary>
        private ObservableCollection<LoadingPoint> loadingPoints;
        private ObservableCollection<LoadingPoint> unloadingPoints;
        private Parcel selectedItem;
        /// <summary>
        /// Set by OnCloseGenerateParcelDialog and read by the prompt loop in
        /// OnGenerateParcelsCommand.
        /// </summary>
        private bool success;
        private bool invalidInput;
        /// <summary>
        /// Default parcel added for a new position. dropDefaultParcel stays true until generation
        /// replaces it; while true, a cancel removes the parcel from the context.
        /// </summary>
        private Parcel parcelForDataActionCreate;
        private bool dropDefaultParcel;
        /// <summary>
        /// Both messages are resolved once, when the instance is created, in the culture active at
        /// that time.
        /// </summary>
        private string measureUnitsRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MeasureUnitsRequiredNotificationMessage");
        private string loadingPointsRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:LoadingPointsRequiredNotificationMessage");


        /// <summary>
        /// At least two parcels are needed, so a delete can never leave the position without a
        /// parcel.
        /// </summary>
        public bool CanDelete {
            get { return this.SelectedItem != null && this.Parcels.Count > 1; }
        }

        public Parcel SelectedItem {
            get { return this.selectedItem; }
            // InitCommands must have run before this setter fires, because it notifies the three
            // parcel commands.
            set {
                if (Object.Equals(this.selectedItem, value)) return;
                SetProperty(ref this.selectedItem, value);
                this.UpdateParcelCommand.RaiseCanExecuteChanged();
                this.DeleteParcelCommand.RaiseCanExecuteChanged();
                this.MoveParcelCommand.RaiseCanExecuteChanged();
                this.OnPropertyChanged(() => CanDelete);
            }
        }

        public ObservableCollection<Parcel> Parcels {
            get {
                if (this.EditObject == null) return null;
                // Each read replaces EditObject.Parcels with a new collection sorted by No, so
                // index order matches parcel numbers. Code that indexes EditObject.Parcels relies
                // on a prior read of this property.
                this.EditObject.Parcels = new ObservableCollection<Parcel>(this.EditObject.Parcels.OrderBy(x => x.No));
                return this.EditObject.Parcels;
            }
        }


        public DelegateCommand UnloadingPointSelectionChanged { get; set; }
        public DelegateCommand LoadingPointSelectionChanged { get; set; }
        public DelegateCommand GenerateParcelsCommand { get; set; }

        public string Culture {
            get { return CultureInfo.CurrentCulture.Name;}
        }

        private int numberParcels;
        /// <summary>
        /// Holds the last valid count accepted in the generate prompt. It is never below 1, because
        /// invalid input is not stored.
        /// </summary>
        public int NumberParcels {
            get { return this.numberParcels; }
            set {
                if (this.numberParcels == value) return;
                this.numberParcels = value;
                this.OnPropertyChanged(() => NumberParcels);
            }
        }
        
        /// <summary>
        /// Each read reloads the units from the database. The result keeps only four categories in
        /// a fixed order (kilometre, product, tonne, cubic), each group sorted by name. Units in
        /// any other category are left out.
        /// </summary>
        public ObservableCollection<MeasureUnit> MeasureUnits {
            get {
                this.DbContext.MeasureUnit.Load();
                List<MeasureUnit> list = new List<MeasureUnit>();

                int distanceCategoryId = WellaVo.Data.Models.CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.DistanceUnit, (int)DistanceUnitEnum.Kilometer);
                int productCategoryId = WellaVo.Data.Models.CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.DistanceUnit, (int)DistanceUnitEnum.Product);
                int weightCategoryId = WellaVo.Data.Models.CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.DistanceUnit, (int)DistanceUnitEnum.Tonne);
                int volumeCategoryId = WellaVo.Data.Models.CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.DistanceUnit, (int)DistanceUnitEnum.Cubic);

                list.AddRange(this.DbContext.MeasureUnit.Local.Where(x => x.CategoryId == distanceCategoryId).OrderBy(x => x.Name));
                list.AddRange(this.DbContext.MeasureUnit.Local.Where(x => x.CategoryId == productCategoryId).OrderBy(x => x.Name));
                list.AddRange(this.DbContext.MeasureUnit.Local.Where(x => x.CategoryId == weightCategoryId).OrderBy(x => x.Name));
                list.AddRange(this.DbContext.MeasureUnit.Local.Where(x => x.CategoryId == volumeCategoryId).OrderBy(x => x.Name));

                return new ObservableCollection<MeasureUnit>(list);
            }
        }

        /// <summary>
        /// Returns the context's live Local collection, so it also shows equipment added or removed
        /// in the context.
        /// </summary>
        public ObservableCollection<CargoEquipment> Equipment {
            get {
                this.DbContext.CargoEquipment.Load();
                return this.DbContext.CargoEquipment.Local;
            }
        }

        public ObservableCollection<LoadingPoint> LoadingPoints {
            get { return this.loadingPoints; }
            set {
                if (Object.Equals(this.loadingPoints, value)) return;
                SetProperty(ref this.loadingPoints, value);
            }
        }

        public ObservableCollection<LoadingPoint> UnloadingPoints {
            get { return this.unloadingPoints; }
            set {
                if (Object.Equals(this.unloadingPoints, value)) return;
                SetProperty(ref this.unloadingPoints, value);
            }
        }

        public DelegateCommand AddParcelCommand { get; set; }
        public DelegateCommand UpdateParcelCommand { get; set; }
        public DelegateCommand DeleteParcelCommand { get; set; }
        public DelegateCommand MoveParcelCommand { get; set; }

        /// <summary>
        /// Loading points are loaded once here; the selection-changed handlers later filter this
        /// Local set without querying again.
        /// </summary>
        public override void InitModel() {
            this.IsDetail = true;
            this.DialogResult = false;
            this.DbContext.LoadingPoint.Load();

            if (this.DataAction == DataAction.Create) {
                // PositionId takes EditObjectId, and Position links the parcel object itself.
                this.parcelForDataActionCreate = new Parcel() { PositionId = this.EditObjectId, No = 1, Position = this.EditObject };
                this.lastNoUsed = 1;
                this.EditObject.Parcels.Add(this.parcelForDataActionCreate);
                this.DbContext.Parcel.Add(this.parcelForDataActionCreate);
                // In create mode, both lists are the same unfiltered Local collection until a
                // selection-changed command replaces one of them.
                this.LoadingPoints = this.DbContext.LoadingPoint.Local;
                this.UnloadingPoints = this.DbContext.LoadingPoint.Local;
                this.dropDefaultParcel = true;
            } else {
                // A position handed in is kept: unsaved positions all have Id 0.
                this.EditObject = this.EditObject ?? this.DbContext.ContractPosition.Local.SingleOrDefault(x => x.Id == this.EditObjectId);
                // A position with no parcels starts at 0, so the next added parcel gets No 1.
                this.lastNoUsed = this.EditObject.Parcels.Any() ? this.EditObject.Parcels.Max(x => x.No) : 0;
                this.LoadingPoints = new ObservableCollection<LoadingPoint>(this.DbContext.LoadingPoint.Local.Where(x => x.Id != this.EditObject.UnloadingPointId));
                this.UnloadingPoints = new ObservableCollection<LoadingPoint>(this.DbContext.LoadingPoint.Local.Where(x => x.Id != this.EditObject.LoadingPointId));
            }

            this.InitCommands();

            this.UnloadingPointSelectionChanged = new DelegateCommand(this.OnUnloadingPointSelectionChanged);
            this.LoadingPointSelectionChanged = new DelegateCommand(this.OnLoadingPointSelectionChanged);
        }

        public override void CheckForMandatoryData() {
            if (!this.MeasureUnits.Any()) this.NotificationMessages.Add(this.measureUnitsRequiredNotificationMessage);
            if (!this.LoadingPoints.Any() || !this.UnloadingPoints.Any()) this.NotificationMessages.Add(this.loadingPointsRequiredNotificationMessage);
        }

        /// <summary>
        /// Swaps the selected parcel's number with its neighbour's; "UP" and "DOWN" are matched
        /// without regard to case. Any other value leaves lineNo unchanged, and the swap then
        /// happens with the selected row itself.
        /// </summary>
        public void MoveGridRow(string param) {
            if (this.SelectedItem == null) return;

            int lineNo = this.SelectedItem.No;
            if (String.Compare("UP", param, true) == 0) lineNo -= 1;
            else if (String.Compare("DOWN", param, true) == 0) lineNo += 1;

            // Out-of-range targets are ignored, for example moving No 1 up, or moving the last
            // parcel down.
            if (lineNo < 1 || lineNo > this.EditObject.Parcels.Count) return;

            // Searched among this position's own parcels: Local also holds other positions'
            // parcels, and every unsaved position has PositionId 0.
            Parcel otherRow = this.EditObject.Parcels.SingleOrDefault(x => x.No == lineNo);
            if (otherRow == null) return;

            // Swaps without a temporary variable. For selected No 3 and other No 2: other becomes
            // 5, selected becomes 5 - 3 = 2, then other becomes 5 - 2 = 3.
            otherRow.No += this.SelectedItem.No;
            this.SelectedItem.No = otherRow.No - this.SelectedItem.No;
            otherRow.No -= this.SelectedItem.No;
            this.OnPropertyChanged(() => Parcels);
        }

        public override void SaveChanges() {
            switch (this.DataAction) {
                // Update needs no call because the edited entity is already tracked. Nothing here
                // writes to the database.
                case DataAction.Create: this.DbContext.ContractPosition.Add(this.EditObject); break;
                case DataAction.Delete: this.DbContext.ContractPosition.Remove(this.EditObject); break;
            }

            this.DialogResult = true;
        }

        protected override bool IsModelValid() {
            // Throws instead of returning false when the parcels' cargo exceeds the position's
            // cargo, so the exception leaves this method before entity validation runs.
            MatchParcelCargoToPosition();

            DbEntityValidationResult validationResult = this.DbContext.Entry(this.EditObject).GetValidationResult();
            return validationResult.IsValid;
        }

        protected override void CancelDetailChanges() {
            // Removes the generated parcels from the context and re-adds the snapshot taken before
            // generation.
            if (this.temp != null) {
                this.DbContext.Parcel.RemoveRange(this.EditObject.Parcels);
                this.DbContext.Parcel.AddRange(this.temp);
            }

            // dropDefaultParcel is false once generation has already removed the default parcel,
            // so that parcel is never removed twice.
            if (this.DataAction == DataAction.Create && this.dropDefaultParcel) this.DbContext.Parcel.Remove(this.parcelForDataActionCreate);

            base.CancelDetailChanges();
            this.DialogResult = false;
        }

        private void MatchParcelCargoToPosition() {
            decimal cargoQty = this.EditObject.CargoQty;
            decimal parcelsQty;

            parcelsQty = 0;
            foreach (Parcel parcel in this.EditObject.Parcels) parcelsQty += parcel.CargoQty;

            // Both sums are rounded with Math.Round's default to-even rounding before comparing.
            // Cargo 10.4 against parcels 10.6 gives 10 < 11 and throws, while 10.4 against 10.5
            // gives 10 and 10 and passes.
            if (Math.Round(cargoQty) < Math.Round(parcelsQty)) {
                string localizedValue = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ParcelCargoOverPositionCargoExceptionMessage");
                throw new Exception(localizedValue);
            }
        }

        private void InitCommands() {
            this.AddParcelCommand = new DelegateCommand(this.OnAddParcelCommand);
            this.DeleteParcelCommand = new DelegateCommand(this.OnDeleteParcelCommand, () => this.CanDelete);
            this.UpdateParcelCommand = new DelegateCommand(this.OnUpdateParcelCommand, () => this.selectedItem != null);
            this.MoveParcelCommand = new DelegateCommand(this.OnMoveParcelCommand, () => this.selectedItem != null);
            this.GenerateParcelsCommand = new DelegateCommand(this.OnGenerateParcelsCommand);
        }
        
        private void OnCloseGenerateParcelDialog(object sender, WindowClosedEventArgs e) {
            this.success = e.DialogResult.HasValue ? e.DialogResult.Value : false;
            int numberParcels = 0;
            // Input is valid only when it parses as an integer of at least 1. "0", "-2" or text
            // keep the loop prompting.
            this.invalidInput = !Int32.TryParse(e.PromptResult, out numberParcels) || numberParcels < 1;
            if (!this.invalidInput) this.NumberParcels = numberParcels;
        }

        [CommandSecurity]
        private void OnGenerateParcelsCommand() {
            string message = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:GenerateParcelMessage");
            string header = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Warning");
            // Starting as invalid makes the loop show the prompt at least once.
            this.invalidInput = true;

            DialogParameters dialogParameters = new DialogParameters() {
                Owner = Application.Current.Windows[0],
                Content = message,
                DefaultPromptResultValue = "1",
                Closed = this.OnCloseGenerateParcelDialog
            };

            // Repeats the prompt until the handler reports valid input. A cancelled dialog leaves
            // success false and returns without touching the parcels.
            while (this.invalidInput) {
                RadWindow.Prompt(dialogParameters);

                if (!this.success) return;
            }

            // The default parcel of a new position is discarded for good, not snapshotted, so a
            // later cancel does not restore it.
            if (this.dropDefaultParcel) {
                this.EditObject.Parcels.Clear();
                this.DbContext.Parcel.Remove(this.parcelForDataActionCreate);
                this.dropDefaultParcel = false;
                this.parcelForDataActionCreate = null;
            }

            // Taken after the default parcel has gone, so the snapshot holds only parcels that
            // existed before this generation.
            this.temp = new ObservableCollection<Parcel>(this.EditObject.Parcels);
            this.DbContext.Parcel.RemoveRange(this.EditObject.Parcels);
            this.EditObject.Parcels.Clear();

            // Splits the cargo evenly, and the last parcel absorbs the remainder with any
            // fraction. For example, 10 into 3 parcels gives 3, 3 and 4, and 10.5 into 2 gives 5
            // and 5.5. NumberParcels is at least 1 here, because the prompt loop only exits with
            // valid input.
            int cargoQty = (int)(this.EditObject.CargoQty / NumberParcels);
            decimal extra = this.EditObject.CargoQty % NumberParcels;
            int transportTypeId = WellaVo.Data.Models.CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.Parcel, (int)ParcelEnum.Standard);

            for (int i = 0; i < NumberParcels; i++) {
                Parcel parcel = CreateParcel(transportTypeId, cargoQty, i + 1);
                this.EditObject.Parcels.Add(parcel);
                // Only the last parcel gets the remainder, so the parcel sum equals the position's
                // CargoQty. For example, 7 into 4 gives 1, 1, 1 and 4.
                if (i == NumberParcels - 1) parcel.CargoQty += extra;
            }

            this.DbContext.Parcel.AddRange(this.EditObject.Parcels);
            // Generated parcels are numbered 1 to NumberParcels, so the next added parcel
            // continues from there.
            this.lastNoUsed = NumberParcels;

            this.OnPropertyChanged(() => Parcels);
        }

        /// <summary>
        /// Rebuilds the loading list without the newly chosen unloading point; the handler below
        /// does the reverse.
        /// </summary>
        private void OnUnloadingPointSelectionChanged() {
            this.LoadingPoints = new ObservableCollection<LoadingPoint>(this.DbContext.LoadingPoint.Local.Where(x => x.Id != this.EditObject.UnloadingPointId));
        }

        private void OnLoadingPointSelectionChanged() {
            this.UnloadingPoints = new ObservableCollection<LoadingPoint>(this.DbContext.LoadingPoint.Local.Where(x => x.Id != this.EditObject.LoadingPointId));
        }

        /// <summary>
        /// Renumbers from 1 in sorted order, closing gaps. After deleting No 2 from 1, 2, 3, the
        /// numbers become 1 and 2.
        /// </summary>
        private void ReorderParcelNo() {
            for (int i = 0; i < Parcels.Count; i++) Parcels[i].No = i + 1;
        }

        private void SelectRow(int rowNo) {
            if (rowNo < 0) return;
            // A rowNo of 0, used when nothing was selected, matches no parcel and clears the
            // selection.
            this.SelectedItem = this.EditObject.Parcels.SingleOrDefault(x => x.No == rowNo);
        }

        [CommandSecurity]
        private void OnMoveParcelCommand() {
        }

        /// <summary>
        /// PositionId comes from the position's Id, so parcels of a position that is not yet saved
        /// get that position's current Id.
        /// </summary>
        private Parcel CreateParcel(int transportTypeId, int cargoQty, int no) {
            Parcel parcel = new Parcel() {
                Position = this.EditObject, PositionId = this.EditObject.Id,
                CargoQty = cargoQty, No = no
            };

            return parcel;
        }

        [CommandSecurity]
        private void OnUpdateParcelCommand() {
            // The number is kept before the dialog so the same row can be selected again after
            // Parcels is refreshed.
            int rowNo = SelectedItem.No;

            FormController<Parcel, ParcelForm> formController =
                new FormController<Parcel, ParcelForm>(
                    SelectedItem, DataAction.Update, this.DbContext, this.EditObject.Id, SelectedItem.No
                );
                formController.ShowDialog();

                // The refresh and reselection happen whatever the dialog returns.
                this.OnPropertyChanged(() => Parcels);
                this.SelectRow(rowNo);
        }

        [CommandSecurity]
        private void OnDeleteParcelCommand() {
            // The quantity is read before the dialog, while the selected parcel is still
            // available.
            decimal parcelCargoQty = SelectedItem.CargoQty;

            FormController<Parcel, ParcelForm> formController =
                new FormController<Parcel, ParcelForm>(
                    SelectedItem, DataAction.Delete, this.DbContext, this.EditObject.Id, SelectedItem.No
                );

            if (formController.ShowDialog()) {
                this.ReorderParcelNo();
                this.lastNoUsed--;

                // After a confirmed delete, the removed cargo moves to the parcel with the highest
                // number, keeping the total. Deleting the 3 from 3, 3, 4 leaves 3 and 7.
                this.EditObject.Parcels[this.EditObject.Parcels.Count - 1].CargoQty += parcelCargoQty;
                this.OnPropertyChanged(() => Parcels);
            }
        }

        [CommandSecurity]
        private void OnAddParcelCommand() {
            // 0 means no selection, which SelectRow turns into no selected row.
            int rowNo = 0;
            if (this.SelectedItem != null) rowNo = this.SelectedItem.No;

            // The number is proposed before the dialog; a cancelled dialog leaves lastNoUsed
            // unchanged, so the next attempt reuses it.
            Parcel parcel = new Parcel() {
                No = this.lastNoUsed + 1, Position = this.EditObject, PositionId = this.EditObject.Id 
            };

            FormController<Parcel, ParcelForm> formController =
                new FormController<Parcel, ParcelForm>(
                    parcel, DataAction.Create, this.DbContext
                );

            // Counts only confirmed additions.
            if (formController.ShowDialog()) this.lastNoUsed++;

            this.OnPropertyChanged(() => Parcels);
            this.SelectRow(rowNo);
        }
    }
}
