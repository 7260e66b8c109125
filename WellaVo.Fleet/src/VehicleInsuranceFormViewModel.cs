/*
 * Lists the insurance policies of one vehicle for one insurance category and opens the edit dialog
 * to add, update or delete them. InitModel reads the category from the first parameter, fills the
 * list from the DbContext, builds the three commands and sets the header. Each command opens
 * VehicleInsuranceEditForm on the same DbContext and category, then rebuilds the list from the
 * context's local entities, so changes made in the dialog show up in the list. The update and
 * delete commands are enabled only while a policy is selected.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Fleet
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class VehicleInsuranceFormViewModel : FormViewModelBase<VehicleInsurance>
    {
        /// <summary>
        /// Snapshot of the matching policies; ReloadVehicleInsurance replaces it wholesale rather
        /// than editing it in place.
        /// </summary>
        private ObservableCollection<VehicleInsurance> vehicleInsurance;
        private VehicleInsurance selectedPolicy;
        private ICommand addPolicyCommand;
        private ICommand updatePolicyCommand;
        private ICommand deletePolicyCommand;
        private Category insuranceCategory;
        private Currency currency;
        private string headerText;


        public ICommand AddPolicyCommand
        {
            get { return addPolicyCommand; }
            set
            {
                if (Equals(addPolicyCommand, value))
                {
                    return;
                }
                addPolicyCommand = value;
                OnPropertyChanged("AddPolicyCommand");
            }
        }

        public ICommand UpdatePolicyCommand
        {
            get { return updatePolicyCommand; }
            set
            {
                if (Equals(updatePolicyCommand, value))
                {
                    return;
                }
                updatePolicyCommand = value;
                OnPropertyChanged("UpdatePolicyCommand");
            }
        }

        public ICommand DeletePolicyCommand
        {
            get { return deletePolicyCommand; }
            set
            {
                if (Equals(deletePolicyCommand, value))
                {
                    return;
                }
                deletePolicyCommand = value;
                OnPropertyChanged("DeletePolicyCommand");
            }
        }

        public Category InsuranceCategory
        {
            get { return insuranceCategory; }
            set
            {
                if (Equals(insuranceCategory, value))
                {
                    return;
                }
                insuranceCategory = value;
                OnPropertyChanged("InsuranceCategory");
            }
        }

        public Currency Currency
        {
            get { return currency; }
            set
            {
                if (Equals(currency, value))
                {
                    return;
                }
                currency = value;
                OnPropertyChanged("Currency");
            }
        }

        public VehicleInsurance SelectedPolicy
        {
            get { return selectedPolicy; }
            set
            {
                // Reference comparison; a real change re-evaluates both selection-dependent
                // commands. The casts assume the commands are DelegateCommand instances, as
                // InitModel creates them.
                if ((value == selectedPolicy)) return;
                SetProperty(ref selectedPolicy, value, "SelectedPolicy");
                ((DelegateCommand)UpdatePolicyCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeletePolicyCommand).RaiseCanExecuteChanged();
            }
        }

        public string HeaderText
        {
            get { return headerText; }
            set
            {
                if (String.Equals(headerText, value, StringComparison.Ordinal))
                {
                    return;
                }
                headerText = value;
                OnPropertyChanged("HeaderText");
            }
        }

        public ObservableCollection<VehicleInsurance> VehicleInsurance
        {
            get { return vehicleInsurance; }
            set
            {
                if (value == vehicleInsurance) return;
                SetProperty(ref vehicleInsurance, value, "VehicleInsurance");
            }
        }

        public override void InitModel()
        {
            IsDetail = true;
            DialogResult = false;
            // The first parameter must be a Category; its No selects the header below and the
            // object itself is kept for filtering and for the edit dialogs.
            var insuranceType = (VehicleInsuranceTypeEnum)((Category)Parameters[0]).No;
            InsuranceCategory = Parameters[0] as Category;
            // Must follow the InsuranceCategory assignment, since the reload filters by its Id.
            ReloadVehicleInsurance();

            AddPolicyCommand = new DelegateCommand(OnAddPolicyCommand);
            // Update and delete stay disabled while SelectedPolicy is null, which keeps a null
            // policy out of the edit dialog.
            UpdatePolicyCommand = new DelegateCommand(OnUpdatePolicyCommand, () => SelectedPolicy != null);
            DeletePolicyCommand = new DelegateCommand(OnDeletePolicyCommand, () => SelectedPolicy != null);

            Currency = DbContext.GetMasterCompanyCurrency();

            switch (insuranceType)
            {
                case VehicleInsuranceTypeEnum.Casco:
                    HeaderText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CascoPolicy");
                    break;
                case VehicleInsuranceTypeEnum.CMR:
                    HeaderText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CmrPolicy");
                    break;
                case VehicleInsuranceTypeEnum.TPL:
                    HeaderText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:TplPolicy");
                    break;
            }
        }

        /// <summary>
        /// Only closes with a positive result; policy changes are made by the edit dialogs directly
        /// on the shared DbContext.
        /// </summary>
        public override void SaveChanges()
        {
            DialogResult = true;
        }

        private void OnDeletePolicyCommand()
        {
            // The selected entity itself is handed over, so the dialog's SaveChanges removes that
            // instance from the context.
            var form = new FormController<VehicleInsurance, VehicleInsuranceEditForm>(SelectedPolicy, DataAction.Delete, DbContext, InsuranceCategory);
            form.ShowDialog();
            ReloadVehicleInsurance();
        }

        private void ReloadVehicleInsurance()
        {
            // Load pulls all VehicleInsurance rows into the context; Local then also holds
            // entities added but not yet saved and omits ones marked deleted, so the list reflects
            // the dialog's Add and Delete at once. The filter keeps only rows of the edited
            // vehicle and the current category.
            DbContext.VehicleInsurance.Load();
            var obsCollection = DbContext.VehicleInsurance.Local;
            VehicleInsurance = new ObservableCollection<VehicleInsurance>(obsCollection.Where(x => x.VehicleId == EditObject.VehicleId && x.InsuranceTypeId == InsuranceCategory.Id));
        }

        private void OnUpdatePolicyCommand()
        {
            // The dialog edits the selected entity in place; the reload afterwards refreshes the
            // displayed list from the context.
            var form = new FormController<VehicleInsurance, VehicleInsuranceEditForm>(SelectedPolicy, DataAction.Update, DbContext, InsuranceCategory);
            form.ShowDialog();
            ReloadVehicleInsurance();
        }

        private void OnAddPolicyCommand()
        {
            // Starts with today through tomorrow so the from date is already strictly before the
            // thru date, which the edit form's date setters and IsModelValid require; VehicleId
            // comes from EditObject so the new row passes the reload filter.
            var insurance = new VehicleInsurance()
            {
                InsuranceTypeId = InsuranceCategory.Id,
                VehicleId = EditObject.VehicleId,
                FromDate = DateTime.Today,
                ThruDate = DateTime.Today.AddDays(1),
                Vehicle = EditObject.Vehicle
            };
            var form = new FormController<VehicleInsurance, VehicleInsuranceEditForm>(insurance, DataAction.Add, DbContext, InsuranceCategory);
            form.ShowDialog();
            ReloadVehicleInsurance();
            // EditObject becomes the new policy, which carries the same VehicleId, so later
            // reloads still filter on the same vehicle.
            EditObject = insurance;
        }
    }
}
