/*
 * View model for editing a parcel and its equipment usages within one shared DbContext. InitModel
 * resets the validation and dialog state, preloads loading points and creates the equipment
 * commands; the commands must exist before SelectedItem is set. The date properties write through
 * to the entity and revalidate on each change. On save, IsModelValid combines entity validation,
 * the loading/unloading date rule and a check that parcel quantities do not exceed the position's
 * quantity. The add, edit and delete commands open ParcelEquipmentForm dialogs on the same
 * DbContext, then refresh the Equipment list and refocus the grid.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Mvvm;

using Telerik.Windows.Controls;
using Microsoft.Practices.Prism.Commands;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using System.Collections.ObjectModel;
using System.Data.Entity.Validation;

using System.Data.Entity;
using WellaVo.Data.Models;
using System.Linq;
using Telerik.Windows.Data;
using WellaVo.Infrastructure;
using System.Globalization;
using WellaVo.Resources;
using Telerik.Windows.Controls.GridView;
using WPFLocalizeExtension.Extensions;
using WPFLocalizeExtension.Engine;
using System.Windows.Controls;
using Telerik.Windows.Controls.Data.DataForm;
using System;

namespace WellaVo.Transport
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ParcelFormViewModel : FormViewModelBase<Parcel>
    {
        public DelegateCommand AddEquipmentCommand
        {
            get { return _addEquipmentCommand; }
            set { if (Equals(_addEquipmentCommand, value)) return; _addEquipmentCommand = value; OnPropertyChanged("AddEquipmentCommand"); }
        }

        public DelegateCommand UpdateEquipmentCommand
        {
            get { return _updateEquipmentCommand; }
            set { if (Equals(_updateEquipmentCommand, value)) return; _updateEquipmentCommand = value; OnPropertyChanged("UpdateEquipmentCommand"); }
        }

        public DelegateCommand DeleteEquipmentCommand
        {
            get { return _deleteEquipmentCommand; }
            set { if (Equals(_deleteEquipmentCommand, value)) return; _deleteEquipmentCommand = value; OnPropertyChanged("DeleteEquipmentCommand"); }
        }

        /// <summary>
        /// Set by ParcelForm from its XAML grid; it is only used to restore focus after dialogs.
        /// </summary>
        public RadGridView EquipmentGrid
        {
            get => _equipmentGrid;
            set { if (Equals(_equipmentGrid, value)) return; _equipmentGrid = value; OnPropertyChanged("EquipmentGrid"); }
        }

        public string ErrorWarningDates
        {
            get => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ErrorDatesLodingUnloading");
        }

        bool _areDatesValid;
        public bool AreDatesValid
        {
            get => _areDatesValid;
            set { if (_areDatesValid == value) return; _areDatesValid = value; OnPropertyChanged("AreDatesValid"); }
        }


        /// <summary>
        /// Wraps EditObject.UnloadingDate so every change reruns ValidateDates, without an alert,
        /// before notifying bindings.
        /// </summary>
        public DateTime? UnlodingDate
        {
            get => EditObject.UnloadingDate;
            set 
            {
                // Unchanged values return early, which skips both revalidation and notification.
                if (UnlodingDate == value) return;
                EditObject.UnloadingDate = value;
                ValidateDates();
                OnPropertyChanged("UnlodingDate");
            }
        }

        public DateTime? LoadingDate
        {
            get => EditObject.LoadingDate;
            set 
            {
                if (LoadingDate == value) return;
                EditObject.LoadingDate = value;
                ValidateDates();
                OnPropertyChanged("LoadingDate");
            }
        }

        CargoEquipmentUsage selectedItem;
        public CargoEquipmentUsage SelectedItem
        {
            get { return selectedItem; }
            set
            {
                // Raising CanExecuteChanged lets Update and Delete become enabled only while a row
                // is selected. Both commands are null until InitModel runs.
                if (Equals(selectedItem, value)) return;
                SetProperty(ref selectedItem, value);
                UpdateEquipmentCommand.RaiseCanExecuteChanged();
                DeleteEquipmentCommand.RaiseCanExecuteChanged();
            }
        }

        public ObservableCollection<CargoEquipmentUsage> Equipment
        {
            get
            {
                // Only usages with this parcel's id are queried. Local, however, holds every
                // CargoEquipmentUsage the context tracks, including ones loaded or added elsewhere
                // in it.
                DbContext.CargoEquipmentUsage.Where(x => x.ParcelId == EditObject.Id).Load();
                return DbContext.CargoEquipmentUsage.Local;
            }
        }

        public string ParcelHeader
        {
            get
            {
                string header = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Parcel");

                // Without an entity or a position, the bare localized word is shown. Otherwise,
                // for example, header "Parcel", contract "C1", position 3 and parcel 2 give
                // "Parcel-C1-3-2".
                if (EditObject == null || EditObject.Position == null) return header;

                ContractPosition position = EditObject.Position;
                Contract contract = EditObject.Position.Contract;

                return $"{header}-{contract.No}-{position.No}-{EditObject.No}";
            }
        }

        public string Culture
        {
            get { return CultureInfo.CurrentCulture.Name; }
        }

        private RadGridView _equipmentGrid;
        private DelegateCommand _deleteEquipmentCommand;
        private DelegateCommand _updateEquipmentCommand;
        private DelegateCommand _addEquipmentCommand;

        public decimal ParcelsQuantity
        {
            get
            {
                // For a new parcel, its own CargoQty is added to the sum over the position's
                // parcels. For example, existing parcels of 40 and 30 plus a new 20 give 90. For
                // other actions, the collection sum alone is used.
                if (DataAction == DataAction.New)
                    return EditObject.Position.Parcels.Sum(parce => parce.CargoQty) + EditObject.CargoQty;
                return EditObject.Position.Parcels.Sum(parce => parce.CargoQty);
            }
        } 

        public bool IsPacelsQuantityCorect()
        {
            // A negative difference means the parcels exceed the position. For example, position
            // 100 and total 110 give -10: the alert shows 10 with the unit code and the method
            // returns false. A difference of 0 passes.
            var deff = EditObject.Position.CargoQty - ParcelsQuantity;
            if (deff < 0)
            {
                var msg = string.Format(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ParcelFormQuantityWarningText"), Math.Abs(deff), EditObject.Position.CargoUnit.Code);
                RadWindow.Alert(new DialogParameters { Content = msg });
            }
            return deff >= 0;
        }

        public override void InitModel()
        {
            AreDatesValid = true;

            // IsDetail is set and DialogResult starts false, so closing without saving reports no
            // change.
            IsDetail = true;

            DialogResult = false;

            // Loading points are loaded into the context up front, presumably for lookups bound in
            // the form.
            DbContext.LoadingPoint.Load();

            // The header depends on EditObject, so bindings are told to reread it once the model
            // is initialised.
            OnPropertyChanged(() => ParcelHeader);

            AddEquipmentCommand = new DelegateCommand(OnAddEquipmentCommand);
            DeleteEquipmentCommand = new DelegateCommand(OnDeleteEquipmentCommand, () => SelectedItem != null);
            UpdateEquipmentCommand = new DelegateCommand(OnUpdateEquipmentCommand, () => SelectedItem != null);
        }

        public override void SaveChanges()
        {
            // Edit needs no case because the tracked entity is changed in place.
            switch (DataAction)
            {
                case DataAction.New: DbContext.Parcel.Add(EditObject); break;
                case DataAction.Delete: DbContext.Parcel.Remove(EditObject); break;
            }

            DialogResult = true;
        }

        protected override bool IsModelValid()
        {
            var validation = DbContext.Entry(EditObject).GetValidationResult();

            // The date check always runs and alerts on failure. Because && short-circuits, the
            // quantity check and its alert run only when entity validation and dates both pass.
            ValidateDates(true);
            
            return validation.IsValid && AreDatesValid && IsPacelsQuantityCorect();
        }

        void ValidateDates(bool showAlert = false)
        {
            // Both dates empty is valid and exactly one empty is invalid. When both are set,
            // loading must be strictly earlier, so equal timestamps fail.
            if (EditObject.LoadingDate == null && EditObject.UnloadingDate == null)
                AreDatesValid = true;
            else if((EditObject.LoadingDate == null && EditObject.UnloadingDate != null) ||
                (EditObject.LoadingDate != null && EditObject.UnloadingDate == null))
                AreDatesValid = false;
            else
                AreDatesValid = EditObject.LoadingDate < EditObject.UnloadingDate;

            if (!AreDatesValid && showAlert)
            {
                var dp = new DialogParameters();
                dp.Content = ErrorWarningDates;
                RadWindow.Alert(dp);
            }
        }

        [CommandSecurity]
        void OnUpdateEquipmentCommand()
        {
            // The dialog edits the selected usage in this same DbContext. Raising Equipment
            // afterwards makes the grid reread the list.
            new FormController<CargoEquipmentUsage, ParcelEquipmentForm>(SelectedItem, DataAction.Edit, DbContext).ShowDialog();
            OnPropertyChanged(() => Equipment);
            if (EquipmentGrid != null) EquipmentGrid.Focus();
        }

        [CommandSecurity]
        void OnDeleteEquipmentCommand()
        {
            // Deletion goes through the equipment form too, whose SaveChanges removes the entity
            // from the context.
            new FormController<CargoEquipmentUsage, ParcelEquipmentForm>(SelectedItem, DataAction.Delete, DbContext).ShowDialog();
            OnPropertyChanged(() => Equipment);
            if (EquipmentGrid != null) EquipmentGrid.Focus();
        }

        [CommandSecurity]
        void OnAddEquipmentCommand()
        {
            // No key is passed (0); the parcel id is the extra argument that
            // ParcelEquipmentFormViewModel.InitModel reads from Parameters[0] for a new usage.
            new FormController<CargoEquipmentUsage, ParcelEquipmentForm>(0, DataAction.New, DbContext, EditObject.Id).ShowDialog();
            OnPropertyChanged(() => Equipment);
            if (EquipmentGrid != null) EquipmentGrid.Focus();
        }
    }
}
