/*
 * Shows the VAT rate details that are still in force in a shared pane and opens add, edit and
 * delete dialogs for them. LoadData loads the matching rows with their country into the context's
 * local cache, merges them into the bound VatRates collection, and then reselects the earlier row
 * by Id. Each command shows its form modally, reloads through LoadViewModel, and restores the
 * selection by Id. Edit and delete are enabled only while a row is selected.
 */
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class VatRatePaneViewModel : PaneViewModelBase
    {

        private VatRateDetail selectedItem;

        private System.Collections.ObjectModel.ObservableCollection<VatRateDetail> vatRates;
        public VatRatePaneViewModel()
        {
            AddCommand = new DelegateCommand(OnAddCommand);
            // Edit and delete read SelectedItem directly, so these predicates keep them disabled
            // while nothing is selected.
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedItem != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedItem != null);
        }

    
        public System.Collections.ObjectModel.ObservableCollection<VatRateDetail> VatRates
        {
            get
            {
                return vatRates;
            }
            set
            {
                if (Object.Equals(vatRates, value))
                {
                    return;
                }

                vatRates = value;
                OnPropertyChanged(nameof(VatRates));
            }
        }

        public VatRateDetail SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                if (Object.Equals(selectedItem, value))
                {
                    return;
                }
                // Raising CanExecuteChanged after the store makes bound edit and delete controls
                // re-check their predicates against the new selection.
                SetProperty(ref selectedItem, value);
                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();

            }
        }

        
        protected override void LoadData(WellaVoDbContext db)
        {
            if (VatRates == null)
            {
                VatRates = new System.Collections.ObjectModel.ObservableCollection<VatRateDetail>();
            }

            // Id 0 stands for no selection here, so the reselection below is skipped when nothing
            // was selected.
            var originalItemId = SelectedItem?.Id ?? 0;
            // Only rows with no end date, or one not before today, are loaded, and each comes with
            // its country.
            db.VatRateDetail.Include(x=>x.CountryItem).Where(x => x.ThruDate == null || x.ThruDate >= DateTime.Today).Load();

            // Local holds every VatRateDetail tracked by this context, including rows loaded by
            // earlier calls.
            MergeLeftToRight(db.VatRateDetail.Local, VatRates);


            if (originalItemId > 0 && VatRates != null)
            {
                // If the earlier row is gone, for example because its end date has passed,
                // SingleOrDefault returns null and the selection clears.
                SelectedItem = VatRates.SingleOrDefault(x => x.Id == originalItemId);
            }
        }

        public override void ResetViewModel()
        {
            SelectedItem = null;
            // This assumes LoadData has already run, because that is the only place VatRates is
            // created.
            VatRates.Clear();
        }
        private void SelectRow(int id)
        {
            SelectedItem = VatRates.SingleOrDefault(x => x.Id == id);
        }
        [CommandSecurity]
        private void OnAddCommand()
        {
            // The selection is kept before the dialog so that it can be restored by Id after the
            // reload.
            var selectedItemTemp = SelectedItem;
            new FormController<VatRate, VatRateForm>().ShowDialog();
            LoadViewModel();
            if (selectedItemTemp != null)
            {
                SelectRow(selectedItemTemp.Id);
            }

        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            // The Id is captured before the modal form and the reload, so the same row can be
            // selected again afterwards.
            var selectedItemId = SelectedItem.Id;
            new FormController<VatRate, VatRateForm>(SelectedItem.Id, DataAction.Edit).ShowDialog();
            LoadViewModel();
            SelectRow(selectedItemId);
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            var selectedItemId = SelectedItem.Id;
            new FormController<VatRate, VatRateForm>(SelectedItem.Id, DataAction.Delete).ShowDialog();
            LoadViewModel();
            // If the row was deleted, it is absent after the reload, and SelectRow leaves nothing
            // selected.
            SelectRow(selectedItemId);
        }



    }
}
