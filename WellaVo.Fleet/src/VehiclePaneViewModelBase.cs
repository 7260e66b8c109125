/*
 * Abstract base for vehicle pane view models. It loads the vehicle details of one vehicle category
 * from the database into a bound list and keeps the selected vehicle across reloads by matching
 * its Id. It also enables the edit, delete, offer, invoice and DocuWare commands according to the
 * current selection and rights. The constructor wires the commands, and the SelectedItem setter
 * re-evaluates them whenever the selection changes. Report parameters are filled by loading the
 * selected vehicle's images behind a progress dialog. Subclasses supply the add, edit and delete
 * behaviour.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using Stimulsoft.Report;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Fleet
{
    public abstract class VehiclePaneViewModelBase : PaneViewModelBase
    {
        public VehiclePaneViewModelBase()
        {
            AddCommand = new DelegateCommand(OnAddCommand);
            // Edit and delete can only run while a vehicle is selected; the SelectedItem setter
            // re-raises these checks.
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedItem != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedItem != null);
            ShowDocuWareCommand = new DelegateCommand<WebBrowser>(OnShowDocuWareCommand, (x) => HasDocuWareRights);
            GenerateOfferCommand = new DelegateCommand(OnGenerateOfferCommand, ()=> SelectedItem !=null);
            // Invoicing is allowed only for a selected vehicle whose InvoiceNo is still null, so
            // an invoiced vehicle cannot be invoiced again from this command.
            GenerateInvoiceCommand = new DelegateCommand(OnGenerateInvoiceCommand, ()=> SelectedItem != null && SelectedItem.InvoiceNo == null);
            ModuleName = "Fleet";
        }

        /// <summary>
        /// Read once by the static initializer and used as the progress dialog caption in
        /// SetParameters.
        /// </summary>
        public static string LoadImagesText { get; } = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:LoadImages");

        protected VehicleDetail selectedItem;
        private VehicleCategoryEnum _vehicleCategory;
        public VehicleCategoryEnum VehicleCategory
        {
            get { return _vehicleCategory; }
            set
            {
                if(_vehicleCategory == value)
                    return;

                _vehicleCategory = value;
                OnPropertyChanged("VehicleCategory");
            }
        }

        private ObservableCollection<VehicleDetail> _vehicleList;
        public ObservableCollection<VehicleDetail> VehicleList
        {
            get { return _vehicleList; }
            set
            {
                if (Equals(_vehicleList, value)) return;

                _vehicleList = value;
                OnPropertyChanged("VehicleList");
            }
        }

        public VehicleDetail SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value))
                    return;

                // The new value is stored first so that each command's CanExecute predicate reads
                // it when its availability is re-raised below.
                SetProperty(ref selectedItem, value, "SelectedItem");
                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)SendDocumentCommand).RaiseCanExecuteChanged();
                ShowDocuWareCommand.RaiseCanExecuteChanged();
                GenerateOfferCommand.RaiseCanExecuteChanged();
                GenerateInvoiceCommand.RaiseCanExecuteChanged();
            }
        }

        protected override void PrepareDocuware()
        {
            // Without global DocuWare rights the file cabinet lookup is skipped, and
            // HasDocuWareRights keeps whatever value it already had.
            if (!ApplicationSettings.HasDocuWareRights) return;

            HasDocuWareRights = DocuWareSettingsHelper.IsFileCabinetExists(ModuleName) && ApplicationSettings.HasDocuWareRights;
        }

        protected override void LoadData(WellaVoDbContext db)
        {
            if (VehicleList == null)
                VehicleList = new ObservableCollection<VehicleDetail>();

            // The selected Id, or 0 when nothing is selected, is kept so the selection can be
            // found again after the reload.
            int index = SelectedItem != null ? SelectedItem.Id : 0;

            int categoryId = 0;
            // SingleOrDefault throws if two categories match. If none match, categoryId stays 0
            // and the query below filters on CategoryId 0.
            var c = db.Category.SingleOrDefault(x => x.CategoryTypeId == (int)CategoryTypeEnum.VehicleCategory && x.No == (int)VehicleCategory);
            if(c != null)
                categoryId = c.Id;

            // Load puts the matching rows into the context's Local view, which is then handed to
            // MergeLeftToRight together with the existing VehicleList.
            db.VehicleDetail.Where(x => x.CategoryId == categoryId).Load();
            MergeLeftToRight(db.VehicleDetail.Local, VehicleList);

            // The selection is restored by Id. For example, if vehicle 42 was selected and no
            // longer appears in the list, SelectedItem becomes null and the commands that need a
            // selection are disabled.
            if (index > 0 && VehicleList != null)
                SelectedItem = VehicleList.SingleOrDefault(x => x.Id == index);
        }

        public override void ResetViewModel()
        {
            SelectedItem = null;
            VehicleList.Clear();
            HasDocuWareRights = false;
        }

        public override void SetParameters(StiReport report)
        {
            // With no selection, neither the base parameters nor the images are set.
            if(SelectedItem == null) return;

            base.SetParameters(report);

            // The dialog is owned by the application's first window, and SelectedItem is read when
            // the lambda runs.
            ProgressDialog.Execute(Application.Current.Windows[0], LoadImagesText, () =>
            {
                VehicleReportImageHelper.LoadImages(report, SelectedItem);
            }, "ValteMex");
        }

        protected void OnGenerateOfferCommand()
        {
            if (SelectedItem == null) return;
            VehicleDocumentGenerator.GenerateOffersAndSend(SelectedItem);
        }

        protected void OnGenerateInvoiceCommand()
        {
            if (SelectedItem == null) return;
            VehicleDocumentGenerator.GenerateInvoicesAndSend(SelectedItem);
        }

        protected void SelectRow(int id)
        {
            // An Id that is not in the list clears the selection, because SingleOrDefault returns
            // null in that case.
            SelectedItem = VehicleList.SingleOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// These are empty hooks that subclasses override with the actual add, edit and delete
        /// behaviour.
        /// </summary>
        protected virtual void OnAddCommand() { }
        protected virtual void OnEditCommand() { }
        protected virtual void OnDeleteCommand() { }
        protected override void OnShowDocuWareCommand(WebBrowser web)
        {
            // DocuWare is searched by the vehicle's VIN. Without a selection or a VIN the search
            // list is cleared before the base command runs.
            if (SelectedItem != null && !string.IsNullOrEmpty(SelectedItem.VIN))
                DocuWareSearchTextsList = new List<string> { SelectedItem.VIN };
            else
                DocuWareSearchTextsList = null;

            base.OnShowDocuWareCommand(web);
        }
    }
}
