/*
 * View model for adding, editing or deleting one number plate entity through the base form
 * workflow. InitModel picks a new or loaded entity by DataAction, reads the linked vehicle from
 * the first Parameters entry, and decides whether plate history can be shown. The two commands
 * open MovePlateForm on the same DbContext, one read-only and one in update mode. After an update,
 * the view model refreshes the current vehicle and the history flag. SaveChanges adds or removes
 * the entity before the base save, and IsModelValid joins entity validation with the WPF error
 * state of the plate text box.
 */
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using WellaVo.Data.Models;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using System.Linq;
using WellaVo.Infrastructure;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Fleet
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class NumberPlateFormViewModel : FormViewModelBase<NumberPlate>
    {
        private VehicleInfoDetail vehicleDetail;
        private bool enableHistoryButton;
        private ICommand changeVehicleCommand;
        private ICommand displayVehiclePlateHistoryCommand;
        /// <summary>
        /// The window's plate text box, kept so IsModelValid can read its WPF Validation.HasError.
        /// </summary>
        private RadWatermarkTextBox numberPlate;

        public ICommand ChangeVehicleCommand
        {
            get { return changeVehicleCommand; }
            set
            {
                if (Equals(changeVehicleCommand, value)) return;

                changeVehicleCommand = value;
                OnPropertyChanged("ChangeVehicleCommand");
            }
        }

        public ICommand DisplayVehiclePlateNumberHistory
        {
            get { return displayVehiclePlateHistoryCommand; }
            set
            {
                if (Equals(displayVehiclePlateHistoryCommand, value)) return;

                displayVehiclePlateHistoryCommand = value;
                OnPropertyChanged("DisplayVehiclePlateNumberHistory");
            }
        }

        public RadWatermarkTextBox NumberPlate
        {
            get { return numberPlate; }
            set
            {
                if (Equals(numberPlate, value)) return;

                numberPlate = value;
                OnPropertyChanged("NumberPlate");
            }
        }

        public string ToolTip
        {
            get
            {
                return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NumberPlateToolTip", null, null);
            }
        }

        public bool EnableHistoryButton
        {
            get { return enableHistoryButton; }
            set
            {
                if (enableHistoryButton == value) return;

                // The history command's CanExecute reads enableHistoryButton, so the button
                // refreshes here; the command must exist before the flag first changes.
                SetProperty(ref enableHistoryButton, value, "EnableHistoryButton");
                (DisplayVehiclePlateNumberHistory as DelegateCommand).RaiseCanExecuteChanged();
            }
        }

        public VehicleInfoDetail VehicleInfoDetail
        {
            get { return vehicleDetail; }
            set
            {
                if (Equals(vehicleDetail, value)) return;

                this.SetProperty(ref vehicleDetail, value, "VehicleInfoDetail");
            }
        }

        /// <summary>
        /// Order matters: the commands are created before TryEnableHistoryButton, because the
        /// EnableHistoryButton setter casts and calls the history command.
        /// </summary>
        public override void InitModel()
        {
            IsDetail = false;
            DialogResult = false;
            VehicleInfoDetail = null;

            ChangeVehicleCommand = new DelegateCommand(OnChangeVehicleCommand);
            DisplayVehiclePlateNumberHistory = new DelegateCommand(OnDisplayVehiclePlateNumberHistory, () => enableHistoryButton);

            if (DataAction == DataAction.Add)
            {
                EditObject = new NumberPlate();
            }
            else
            {
                // Single throws if no row, or more than one, has EditObjectId.
                EditObject = DbContext.NumberPlate.Single(x => x.Id == EditObjectId);
            }

            if (Parameters != null)
            {
                // Parameters is expected to be an object array whose first entry is a
                // NumberPlateDetail; the pane passes the selected row in Update and Delete mode.
                int? vehicleId = ((NumberPlateDetail)(Parameters as object[])[0]).VehicleId;
                if (vehicleId != null)
                {
                    VehicleInfoDetail = DbContext.VehicleInfoDetail.Single(x => x.Id == vehicleId.Value);
                }
            }

            if (DataAction == DataAction.Add)
            {
                // Only a new plate gets today's date; a loaded plate keeps its stored date.
                EditObject.RegistrationDate = DateTime.Today;
            }

            TryEnableHistoryButton();
        }

        /// <summary>
        /// Update adds nothing here; changes to the tracked EditObject are saved by the base call.
        /// DialogResult turns true only after base.SaveChanges returns.
        /// </summary>
        public override void SaveChanges()
        {
            if (DataAction == DataAction.Add)
            {
                DbContext.NumberPlate.Add(EditObject);
            }
            else if (DataAction == DataAction.Delete)
            {
                DbContext.NumberPlate.Remove(EditObject);
            }
            
            base.SaveChanges();
            DialogResult = true;
        }

        /// <summary>
        /// Both checks must pass: entity validation, and no binding error on the text box; an
        /// invalid typed value that never reached the entity is caught only by the second check.
        /// </summary>
        protected override bool IsModelValid()
        {
            return DbContext.Entry<NumberPlate>(EditObject).GetValidationResult().IsValid && 
                    !System.Windows.Controls.Validation.GetHasError(NumberPlate);
        }

        private void OnDisplayVehiclePlateNumberHistory()
        {
            // Opens the move dialog in View mode on this plate's vehicle, with the plate Id as its
            // only parameter.
            FormController<VehicleInfoDetail, MovePlateForm> c =
                new FormController<VehicleInfoDetail, MovePlateForm>(VehicleInfoDetail, DataAction.View, DbContext, new object[] { EditObject.Id });
            c.ShowDialog();
        }

        private void OnChangeVehicleCommand()
        {
            FormController<VehicleInfoDetail, MovePlateForm> f =
                new FormController<VehicleInfoDetail, MovePlateForm>(VehicleInfoDetail, DataAction.Update, DbContext, new object[] { EditObject.Id });

            // The vehicle link is re-read only when the dialog reports success.
            if (f.ShowDialog())
            {
                // An open link has ThruDate null. Only tracked rows in Local are searched, and
                // SingleOrDefault throws if two open links exist for this plate.
                VehicleNumberPlate vehicleInfo = DbContext.VehicleNumberPlate.Local.SingleOrDefault(x => x.NumberPlateId == EditObject.Id && x.ThruDate == null);
                if (vehicleInfo != null)
                {
                    VehicleInfoDetail = DbContext.VehicleInfoDetail.Single(x => x.Id == vehicleInfo.VehicleId);
                }
                else
                {
                    // No open link means the plate now has no vehicle.
                    VehicleInfoDetail = null;
                }
                TryEnableHistoryButton();
            }
        }

        private void TryEnableHistoryButton()
        {
            // Loads every VehicleNumberPlate row into Local so the count below sees all links, not
            // just tracked ones.
            DbContext.VehicleNumberPlate.Load();
            // Id 0 means the plate has not been saved yet, so it cannot have history.
            if (EditObject.Id == 0)
            {
                EnableHistoryButton = false;
            }
            else
            {
                System.Collections.Generic.List<VehicleNumberPlate> relations = 
                    new System.Collections.Generic.List<VehicleNumberPlate>(DbContext.VehicleNumberPlate.Local.Where(x => x.NumberPlateId == EditObject.Id));
                // For example, plate Id 7 with two link rows gives Count 2 and enables the button;
                // with none it stays disabled.
                EnableHistoryButton = relations.Count > 0;
            }
        }
   }
}
