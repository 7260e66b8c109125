/*
 * Runs the edit form for a warehouse goods note: a receipt when the first parameter is
 * PurchaseOrder, an issue when it is SalesReceipt. InitModel loads notes, companies, warehouses
 * and employees into the shared DbContext. It then either builds a new draft note, numbered from a
 * number series and optionally filled from an Invoice given as a second parameter, or looks up the
 * existing note, and fills the pick lists. The add, delete, up and down commands edit
 * EditObject.Lines through WarehouseLineController and assume each line's LineNo equals its
 * 1-based index in Lines. IsModelValid gates saving with a line check, a stock check and entity
 * validation. SaveChanges then books or cancels the note, and for a new note it takes the final
 * number and retries once if saving fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using Telerik.Windows.Controls.GridView;
using System.Windows.Input;
using WellaVo.Data.Models;
using WellaVo.Infrastructure.MessageService;
using Microsoft.Practices.Prism.Commands;
using System.Collections.ObjectModel;
using WellaVo.Resources.Localization;
using WellaVo.Data.NumberSeries;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// MEF exports the view model as non-shared, so each import gets its own instance with its own
    /// EditObject and selection state.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class WarehouseGoodsNoteFormViewModel : FormViewModelBase<WarehouseGoodsNote>
    {
        /// <summary>
        /// These localized messages are read once per instance and used only by
        /// CheckForMandatoryData when the matching pick list is empty.
        /// </summary>
        private string warehousesRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:WarehousesRequiredNotificationMessage");
        private string suppliersRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SuppliersRequiredNotificationMessage");
        private string employeesRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:EmployeesRequiredNotificationMessage");
        private string clientsRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ClientsRequiredNotificationMessage");
        private string tooltip;
        private WarehouseGoodsNoteLine selectedItem;
        /// <summary>
        /// Set from Parameters[0] in InitModel. It selects receipt or issue behaviour in
        /// IsGridReadonly, CreateEditObject and GetWhereClause.
        /// </summary>
        private WarehouseOperationEnum operation;
        private Item item;
        private ObservableCollection<Warehouse> objWarehouse;
        private DelegateCommand addCommand;
        private DelegateCommand deleteCommand;
        private DelegateCommand upCommand;
        private DelegateCommand downCommand;
        private string headerText;
        private EmployeeShort selectedDeliverer;
        private EmployeeShort selectedReceiver;
        /// <summary>
        /// The line commands call into this grid controller for inserting, deleting and focusing
        /// rows, so it must be assigned before any command runs.
        /// </summary>
        private WarehouseGoodsLineGridController warehouseLineController;
        private ObservableCollection<EmployeeShort> employee;
        private ObservableCollection<Company> suppliers;
        private ObservableCollection<Company> clients;

        /// <summary>
        /// Delete, up and down are enabled only while a line is selected; add is always enabled.
        /// The SelectedItem setter re-queries all four.
        /// </summary>
        public WarehouseGoodsNoteFormViewModel()
        {
            AddCommand = new DelegateCommand(OnAddCommand);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedItem != null);
            UpCommand = new DelegateCommand(OnUpCommand, () => SelectedItem != null);
            DownCommand = new DelegateCommand(OnDownCommand, () => SelectedItem != null);
        }

        public string AddToolTip
        {
            get { return tooltip; }
            set
            {
                if (string.Equals(tooltip, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref tooltip, value);
            }
        }

        /// <summary>
        /// Each read queries CompanyFinance for the supplier's open-ended row (ThruDate null). It
        /// returns null when there is no supplier or no open row, and SingleOrDefault throws if the
        /// supplier has more than one open row.
        /// </summary>
        public Currency SupplierCurrency
        {
            get
            {
                if(Supplier == null)
                {
                    return null;
                }
                var finance = DbContext.CompanyFinance.SingleOrDefault(x => x.CompanyId == Supplier.Id && x.ThruDate == null);
                return finance != null ? finance.Currency : null;
            }

        }
        /// <summary>
        /// The value lives on EditObject. The setter writes both the foreign key (0 for null) and
        /// the navigation property. It also raises the properties derived from the supplier, so the
        /// grid's read-only state and the currency display refresh.
        /// </summary>
        public Company Supplier
        {
            get { return EditObject.Supplier; }
            set
            {
                if (Equals(Supplier, value))
                {
                    return;
                }
                Company supplier = null;
                SetProperty(ref supplier, value);
                EditObject.SupplierId = value != null ? value.Id : 0;
                EditObject.Supplier = value;
                OnPropertyChanged(() => IsGridReadonly);
                OnPropertyChanged(() => EnableButton);
                OnPropertyChanged(() => SupplierCurrency);                
            }
        }

        /// <summary>
        /// A note that is still being created is never treated as cancelled. Otherwise the
        /// cancelled status is read through the note's Status navigation.
        /// </summary>
        public bool IsCanceledOnStatus
        {
            get 
            {
                if(DataAction == DataAction.New)
                {
                    return false;
                }
                return EditObject.Status.No == (int)CategoryEnums.DOC_STATUS.Canceled;
            }
        }

        /// <summary>
        /// Mirrors Supplier: the key becomes 0 on null, and the grid's read-only state is
        /// re-evaluated because issue notes need a client before lines can be edited.
        /// </summary>
        public Company Client
        {
            get { return EditObject.Client; }
            set
            {
                if (Equals(Client, value))
                {
                    return;
                }
                Company client = null;
                SetProperty(ref client, value);
                EditObject.ClientId = value != null ? value.Id : 0;
                EditObject.Client = value;
                OnPropertyChanged(() => IsGridReadonly);
                OnPropertyChanged(() => EnableButton);
            }
        }

        /// <summary>
        /// The grid is locked when the note is cancelled, when an issue note has no client, when a
        /// receipt has no supplier, or when an existing note is already booked. For example, a new
        /// receipt gets the own company as client from CreateEditObject but SupplierId 0, so the
        /// grid stays read-only until a supplier is picked.
        /// </summary>
        public bool IsGridReadonly
        {
            get
            {
                Category status = CategoryEnums.GetCategoryById(EditObject.StatusId); 
                // The booked check applies only to existing notes, so a new note set to Booked can
                // still be edited before its first save.
                if (IsCanceledOnStatus || ((operation == WarehouseOperationEnum.SalesReceipt) && EditObject.ClientId == 0) || ((operation == WarehouseOperationEnum.PurchaseOrder) && EditObject.SupplierId == 0) || (status.No == (int)CategoryEnums.DOC_STATUS.Booked && DataAction != DataAction.New))
                {
                    return true;
                }
                return false;
            }
        }
        public bool EnableButton
        {
            get { return !IsGridReadonly; }
        }

        /// <summary>
        /// InitModel assigns DbContext.Warehouse.Local here, so the list tracks every warehouse
        /// held by the context.
        /// </summary>
        public ObservableCollection<Warehouse> Warehouse
        {
            get { return objWarehouse; }
            set
            {
                if (Equals(objWarehouse, value))
                {
                    return;
                }
                objWarehouse = value;
                OnPropertyChanged(() => Warehouse);
            }
        }

        public DelegateCommand AddCommand
        {
            get { return addCommand; }
            set
            {
                if (Equals(addCommand, value))
                {
                    return;
                }
                addCommand = value;
                OnPropertyChanged(() => AddCommand);
            }
        }

        public DelegateCommand DeleteCommand
        {
            get { return deleteCommand; }
            set
            {
                if (Equals(deleteCommand, value))
                {
                    return;
                }
                deleteCommand = value;
                OnPropertyChanged(() => DeleteCommand);
            }
        }

        public DelegateCommand UpCommand
        {
            get { return upCommand; }
            set
            {
                if (Equals(upCommand, value))
                {
                    return;
                }
                upCommand = value;
                OnPropertyChanged(() => UpCommand);
            }
        }

        public DelegateCommand DownCommand
        {
            get { return downCommand; }
            set
            {
                if (Equals(downCommand, value))
                {
                    return;
                }
                downCommand = value;
                OnPropertyChanged(() => DownCommand);
            }
        }

        /// <summary>
        /// Besides storing the line, the setter re-evaluates the can-execute state of all four
        /// commands and raises the item properties that read through the selected line.
        /// </summary>
        public WarehouseGoodsNoteLine SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value))
                {
                    return;
                }
                SetProperty(ref selectedItem, value);
                AddCommand.RaiseCanExecuteChanged();
                DeleteCommand.RaiseCanExecuteChanged();
                UpCommand.RaiseCanExecuteChanged();
                DownCommand.RaiseCanExecuteChanged();
                OnPropertyChanged(() => TempItem);
                OnPropertyChanged(() => IsItemDetailNull);
            }
        }

        /// <summary>
        /// Reads and writes the item of the selected line, so it must only be set while a line is
        /// selected. Assigning an item copies its id, name, measure unit and a price from FindPrice
        /// into the line. Assigning null clears only LineItem and leaves the copied fields as they
        /// were.
        /// </summary>
        public Item TempItem
        {
            get
            {
                return SelectedItem != null ? SelectedItem.LineItem : null;
            }
            set
            {
                if (Equals(TempItem, value))
                {
                    return;
                }
                SetProperty(ref item, value);
                SelectedItem.LineItem = value;
                if (value != null)
                {
                    SelectedItem.ItemId = value.Id;
                    SelectedItem.Name = value.Name;
                    SelectedItem.LineMeasureUnit = value.MeasureUnit;
                    SelectedItem.MeasureUnitId = value.MeasureUnitId;
                    SelectedItem.UnitPrice = FindPrice(value);
                }
                OnPropertyChanged(() => IsItemDetailNull);
            }
        }

        /// <summary>
        /// True only when a line is selected and that line has an item. False when nothing is
        /// selected or the selected line has no item.
        /// </summary>
        public bool IsItemDetailNull
        {
            get { return TempItem != null; }
        }        

        /// <summary>
        /// Each read runs a query that loads the regular, non-system items into the context. It
        /// then returns Local, which holds every tracked Item, so items tracked by other queries
        /// also appear.
        /// </summary>
        public ObservableCollection<Item> ItemList
        {
            get
            {
                Category reg = CategoryEnums.GetCategory(CategoryTypeEnum.Item,(int)CategoryEnums.ItemCategoriesNo.Regular);
                DbContext.Item.Where(x => x.CategoryId == reg.Id && x.IsSystem == false).Load();
                return DbContext.Item.Local;
            }
        }

        /// <summary>
        /// Same pattern as ItemList: measure units of every category except time are loaded, and
        /// the context's full Local view is returned.
        /// </summary>
        public ObservableCollection<MeasureUnit> MeasureUnitList
        {
            get
            {
                Category time = CategoryEnums.GetCategory(CategoryTypeEnum.MeasureUnitType, (int)CategoryEnums.MeasureUnitType.Time);
                DbContext.MeasureUnit.Where(x => x.CategoryId != time.Id).Load();
                return DbContext.MeasureUnit.Local;
            }
        }
                
        public string HeaderText
        {
            get { return headerText; }
            set
            {
                if (string.Equals(headerText, value, StringComparison.Ordinal))
                {
                    return;
                }
                headerText = value;
                OnPropertyChanged(() => HeaderText);
            }
        }

        /// <summary>
        /// The picker works on EmployeeShort, so the setter maps the choice back to the tracked
        /// Employee by Id. A null value matches no employee and clears Deliverer.
        /// </summary>
        public EmployeeShort SelectedDeliverer
        {
            get { return selectedDeliverer; }
            set
            {
                if (Equals(selectedDeliverer, value))
                {
                    return;
                }
                selectedDeliverer = value;
                EditObject.Deliverer = DbContext.Employee.Local.SingleOrDefault(x => x.Id == value?.Id);
                OnPropertyChanged(() => SelectedDeliverer);
            }
        }

        /// <summary>
        /// Same mapping as SelectedDeliverer, writing the tracked Employee into
        /// EditObject.Receiver.
        /// </summary>
        public EmployeeShort SelectedReceiver
        {
            get { return selectedReceiver; }
            set
            {
                if (Equals(selectedReceiver, value))
                {
                    return;
                }
                selectedReceiver = value;
                EditObject.Receiver = DbContext.Employee.Local.SingleOrDefault(x => x.Id == value?.Id);
                OnPropertyChanged(() => SelectedReceiver);
            }
        }

        public string Culture
        {
            get
            {
                return CultureInfo.CurrentCulture.Name;
            }
        }

        public WarehouseGoodsLineGridController WarehouseLineController
        {
            get { return warehouseLineController; }
            set
            {
                if (Equals(warehouseLineController, value))
                {
                    return;
                }
                warehouseLineController = value;
                OnPropertyChanged(() => WarehouseLineController);
            }
        }

        public ObservableCollection<EmployeeShort> Employee
        {
            get { return employee; }
            set
            {
                if (Equals(employee, value))
                {
                    return;
                }
                employee = value;
                OnPropertyChanged(() => Employee);
            }
        }
        /// <summary>
        /// A note being created counts as not cancelled. For an existing note the status is looked
        /// up by StatusId, not through the Status navigation.
        /// </summary>
        public bool IsNotNoteCancelled
        {
            get
            {
                if (DataAction == DataAction.New)
                {
                    return true;
                }
                return !(CategoryEnums.GetCategoryById(EditObject.StatusId).No == (int)CategoryEnums.DOC_STATUS.Canceled);
            }
        }

        /// <summary>
        /// The client field is editable only on issue notes that are not cancelled. The operation
        /// is read straight from Parameters[0], not from the operation field.
        /// </summary>
        public bool IsClientEnable
        {
            get
            {
                return ((WarehouseOperationEnum)Parameters[0]) == WarehouseOperationEnum.SalesReceipt && IsNotNoteCancelled;
            }
        }

        /// <summary>
        /// The list is rebuilt on every read, so it follows the note's current status.
        /// </summary>
        public ObservableCollection<Category> NoteStatus
        {
            get
            {
                return SetNoteStatuses();
            }
        }

        /// <summary>
        /// The supplier field is editable only on receipts that are not cancelled.
        /// </summary>
        public bool IsSupplierEnable
        {
            get
            {
                return ((WarehouseOperationEnum)Parameters[0]) == WarehouseOperationEnum.PurchaseOrder && IsNotNoteCancelled;
            }
        }

        public ObservableCollection<Company> Suppliers
        {
            get { return suppliers; }
            set
            {
                if (Equals(suppliers, value))
                {
                    return;
                }
                suppliers = value;
                OnPropertyChanged(() => Suppliers);
            }
        }

        public ObservableCollection<Company> Clients
        {
            get { return clients; }
            set
            {
                if (Equals(clients, value))
                {
                    return;
                }
                clients = value;
                OnPropertyChanged(() => Clients);
            }
        }

        /// <summary>
        /// Call order matters here. The whole entity sets are loaded first so that later lookups
        /// through Local find the existing note, companies and employees. A new note is then
        /// created or the existing one fetched, and the pick lists are derived from it.
        /// </summary>
        public override void InitModel()
        {
            IsDetail = false;
            DialogResult = false;
            tooltip = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CtrlIns");
            // The operation field must be set before GetNoteNumber and CreateEditObject, because
            // both read it.
            operation = (WarehouseOperationEnum)Parameters[0];
            SetHeaderText();
            DbContext.WarehouseGoodsNote.Load();
            DbContext.Company.Load();
            DbContext.Warehouse.Load();
            DbContext.Employee.Load();
            if (DataAction == DataAction.New)
            {
                Category category = CategoryEnums.GetCategory(CategoryTypeEnum.DocumentStatus, (int)CategoryEnums.DOC_STATUS.Concept);
                string number = null;
                try
                {
                    // Passing save false only previews the next number; SaveChanges takes the
                    // final number. A failure is wrapped with the series key from GetWhereClause,
                    // so the message names the missing series.
                    number = GetNoteNumber(false, false);
                }
                catch(Exception ex)
                {
                    throw new Exception(string.Format(Strings.NoNumberSeriesDefined, GetWhereClause()), ex);
                }
                Company company = DbContext.GetCurrentCompany();
                this.EditObject = CreateEditObject(category, company, number);
                // This must run after EditObject exists, because it sets the client and adds lines
                // to the new note.
                LoadFromInvoice();
            }
            else
            {
                EditObject =
                    DbContext.WarehouseGoodsNote.Local.SingleOrDefault(
                        x => x.Id == (EditObjectId));
            }
            // The lines are rebuilt sorted by LineNo so that positions in the collection match
            // line numbers, which the up, down and delete commands rely on.
            EditObject.Lines = new ObservableCollection<WarehouseGoodsNoteLine>(EditObject.Lines.OrderBy(x => x.LineNo));
            Warehouse = DbContext.Warehouse.Local;
            Employee = new ObservableCollection<EmployeeShort>(GetBeautifiedEmployees());
            // Both matches are by employee Id. Going through the setters also writes the same
            // tracked employee back into EditObject.
            SelectedDeliverer = Employee.SingleOrDefault(x => x.Id == EditObject.Deliverer?.Id);
            SelectedReceiver = Employee.SingleOrDefault(x => x.Id == EditObject.Receiver?.Id);

            // On editable issue notes every company may be the supplier, and the current supplier
            // is left out of the client list. Otherwise the current client is left out of the
            // supplier list. For a new receipt the client is the own company, so the own company
            // is not offered as supplier. The filtered list is a snapshot taken here and does not
            // follow later changes.
            if (IsClientEnable)
            {
                Suppliers = DbContext.Company.Local;
                Clients = new ObservableCollection<Company>(DbContext.Company.Local.Where(x => x.Id != EditObject.SupplierId));
            }
            else
            {
                Suppliers = new ObservableCollection<Company>(DbContext.Company.Local.Where(x => x.Id != EditObject.ClientId));
                Clients = DbContext.Company.Local;
            }
        }

        /// <summary>
        /// This has an effect only when a second parameter carries an invoice. The invoice buyer
        /// becomes the client (0 if it has none), and eligible invoice lines are copied with their
        /// quantity, price, currency and LineNo as they stand, not renumbered.
        /// </summary>
        private void LoadFromInvoice()
        {
            if (Parameters.Length == 1)
            {
                return;
            }
            Invoice invoice = (Invoice)Parameters[1];
            EditObject.ClientId = invoice.BuyerId ?? 0;
            EditObject.Client = invoice.Buyer;
            Category itemCategorie = CategoryEnums.GetCategory(CategoryTypeEnum.Item, (int)CategoryEnums.ItemCategoriesNo.Regular);
            foreach (InvoiceLine line in invoice.InvoiceLines)
            {
                // Lines whose sell item has a category other than regular are skipped. Lines
                // without a sell item are kept.
                if (line.SellItem != null && line.SellItem.CategoryId != itemCategorie.Id)
                {
                    continue;
                }
                WarehouseGoodsNoteLine newLine = new WarehouseGoodsNoteLine
                {
                    CurrencyId = invoice.CurrencyId,
                    CurrencyDetails = invoice.CurrencyDetail,
                    GoodsNoteId = EditObject.Id,
                    GoodsNote = EditObject,
                    ItemId = line.ItemId,
                    MeasureUnitId = line.MeasureUnitId,
                    LineNo = line.LineNo,
                    Name = line.Name,
                    Quantity = line.Quantity,
                    UnitPrice = line.UnitPrice
                };                

                EditObject.Lines.Add(newLine);
            }
        }

        /// <summary>
        /// This relies on the four lists set by InitModel. Each empty list adds its own message, so
        /// several messages can be added at once.
        /// </summary>
        public override void CheckForMandatoryData()
        {
            if (!Suppliers.Any())
            {
                NotificationMessages.Add(suppliersRequiredNotificationMessage);
            }
            if (!Warehouse.Any())
            {
                NotificationMessages.Add(warehousesRequiredNotificationMessage);
            }
            if (!Employee.Any())
            {
                NotificationMessages.Add(employeesRequiredNotificationMessage);
            }
            if (!Clients.Any())
            {
                NotificationMessages.Add(clientsRequiredNotificationMessage);
            }
        }
        /// <summary>
        /// DialogResult is set before anything else. The status-specific entity logic (Booked or
        /// Cancel) runs against the context before any save, so its changes are saved in the same
        /// call.
        /// </summary>
        public override void SaveChanges()
        {
            DialogResult = true;
            Category status = CategoryEnums.GetCategoryById(this.EditObject.StatusId);
            if(status.No == (int)CategoryEnums.DOC_STATUS.Booked)
            {
                EditObject.Booked(DbContext);
            }
            else if (status.No == (int)CategoryEnums.DOC_STATUS.Canceled)
            {
                EditObject.Cancel(DbContext);
            }
            if (DataAction == DataAction.New)
            {               
                // Retry loop: the first pass takes the number with reloadLine false. If that pass
                // throws, both flags become true and the loop runs once more with reloadLine true.
                // A second failure is rethrown, and a success ends the loop.
                bool retryReload = false;
                bool reloadLine = false;
                this.DbContext.WarehouseGoodsNote.Add(this.EditObject);
                do
                {
                    try
                    {
                        this.EditObject.OrderNumber = this.GetNoteNumber(true, reloadLine);
                        base.SaveChanges();
                        retryReload = false;
                    }
                    catch
                    {
                        if (reloadLine)
                        {
                            throw;
                        }
                        retryReload = true;
                        reloadLine = true;
                    }
                }
                while (retryReload);
                // New notes return here so that base.SaveChanges is not called a second time.
                return;
            }
            if (DataAction == DataAction.Delete)
            {
                // ExecuteDelete only marks the rows for deletion; the base.SaveChanges call below
                // performs it.
                this.ExecuteDelete();
            }
            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            // A delete skips all validation, including the line and stock checks.
            if (DataAction == DataAction.Delete) return true;
            if(EditObject.Lines == null || EditObject.Lines.Count == 0)
            {                
                String msg = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MissingLinesGoodsNote");
                String title = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Warning");
                MessageService.MessageService.ShowAlertMessage(msg);
                return false;
            }
            // The stock check runs only for notes whose type is the general issue category.
            Category noteIssue = CategoryEnums.GetCategory(CategoryTypeEnum.WarehouseNoteType, (int)CategoryEnums.WarehouseNoteTypeNo.GeneralIssue);
            if (EditObject.NoteType == noteIssue.Id)
            {

                List<string> items = CheckIfQunatityIsEnough(EditObject);
                bool ignore = false;
                // The setup entry name is matched case-insensitively. A missing entry or a value
                // that Boolean.TryParse rejects leaves ignore false, so the check stays active.
                Setup setIgnore = DbContext.Setup.SingleOrDefault(x => 0 == String.Compare("IssueNote.IgnoreInStockQuantities", x.Name, true));
                if (setIgnore != null)
                {
                    Boolean.TryParse(setIgnore.Value, out ignore);
                }

                // Any shortage opens the warning form with the collected messages, and returning
                // false blocks the save.
                if (!ignore && items != null && items.Count > 0)
                {
                    var issueNote = new FormController<WarehouseGoodsNote, WareHouseIssueNoteWarningForm>(EditObject, DataAction, DbContext, items);
                    issueNote.ShowDialog();
                    return false;
                }

            }
            // Entity validation runs on the note first and then on each line, stopping at the
            // first invalid line.
            bool isValid = DbContext.Entry(EditObject).GetValidationResult().IsValid;
            if (isValid)
            {
                foreach(WarehouseGoodsNoteLine line in EditObject.Lines)
                {
                    isValid = DbContext.Entry(line).GetValidationResult().IsValid;
                    if(!isValid)
                    {
                        break;
                    }
                }
            }
            return isValid;
        }

        /// <summary>
        /// Only receipt and issue operations set a header; any other operation leaves HeaderText
        /// unchanged.
        /// </summary>
        private void SetHeaderText()
        {
            switch ((WarehouseOperationEnum)(int)Parameters[0])
            {
                case WarehouseOperationEnum.PurchaseOrder:
                    HeaderText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:GoodsReceiptNote");
                    break;
                case WarehouseOperationEnum.SalesReceipt:
                    HeaderText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:GoodsIssueNote");
                    break;
            }
        }

        /// <summary>
        /// Limits status choices by the current status. A booked note may stay booked or become
        /// cancelled. A cancelled note offers only cancelled. Any other note offers every status
        /// except cancelled, so cancelling is reachable only from booked.
        /// </summary>
        private ObservableCollection<Category> SetNoteStatuses()
        {
            var noteStatus = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.DocumentStatus);
            Category category = CategoryEnums.GetCategoryById(EditObject.StatusId);
            if (category.No == (int)CategoryEnums.DOC_STATUS.Booked)
            {
                noteStatus = new ObservableCollection<Category>(noteStatus.Where(x => x.No == (int)CategoryEnums.DOC_STATUS.Booked || x.No == (int)CategoryEnums.DOC_STATUS.Canceled));
            }
            else if (category.No == (int)CategoryEnums.DOC_STATUS.Canceled)
            {
                noteStatus = new ObservableCollection<Category>(noteStatus.Where(x => x.No == (int)CategoryEnums.DOC_STATUS.Canceled));
            }
            else
            {
                noteStatus = new ObservableCollection<Category>(noteStatus.Where(x => x.No != (int)CategoryEnums.DOC_STATUS.Canceled));
            }
            return noteStatus;
        }

        /// <summary>
        /// Swaps the selected line with the next one. Example with four lines, selected LineNo 2 at
        /// index 1: the guard compares 1 with 3 and passes. The line at index 2 is moved to index
        /// 1, and its LineNo drops from 3 to 2. The selected line becomes LineNo 3 and its grid row
        /// gets focus. With LineNo 4 the guard compares 3 with 3 and returns.
        /// </summary>
        private void OnDownCommand()
        {

            if (SelectedItem.LineNo - 1 >= EditObject.Lines.Count - 1)
            {
                return;
            }
            WarehouseGoodsNoteLine temp = SelectedItem;
            WarehouseGoodsNoteLine replacement = EditObject.Lines[temp.LineNo];
            EditObject.Lines.RemoveAt(temp.LineNo);
            EditObject.Lines.Insert(temp.LineNo - 1, replacement);
            // Reassigning does nothing if the selection survived the collection change, and
            // otherwise selects the moved line again.
            SelectedItem = temp;
            EditObject.Lines[temp.LineNo - 1].LineNo--;
            temp.LineNo += 1;
            WarehouseLineController.Grid.CurrentCellInfo = new Telerik.Windows.Controls.GridViewCellInfo(WarehouseLineController.Grid.Items[temp.LineNo - 1], WarehouseLineController.Grid.Columns[0]);
            WarehouseLineController.Grid.Focus();

        }

        private void OnUpCommand()
        {
            if (SelectedItem.LineNo < 2)
            {
                return;
            }
            WarehouseGoodsNoteLine temp = SelectedItem;
            WarehouseGoodsNoteLine replacement = EditObject.Lines[temp.LineNo - 1];
            EditObject.Lines.RemoveAt(temp.LineNo - 1);
            EditObject.Lines.Insert(temp.LineNo - 2, replacement);
            SelectedItem = temp;
            EditObject.Lines[temp.LineNo - 1].LineNo += 1;
            temp.LineNo -= 1;
            WarehouseLineController.Grid.CurrentCellInfo = new Telerik.Windows.Controls.GridViewCellInfo(WarehouseLineController.Grid.Items[temp.LineNo - 1], WarehouseLineController.Grid.Columns[0]);
            WarehouseLineController.Grid.Focus();
        }

        private void OnDeleteCommand()
        {
            bool updateLineNo = false;
            int currentLine = (SelectedItem.LineNo - 1);
            WarehouseLineController.DeleteRow();
            if (EditObject.Lines.Count == 0)
            {
                WarehouseGoodsNoteLine newLine = new WarehouseGoodsNoteLine
                { GoodsNote = EditObject, LineNo = 1 };
                EditObject.Lines.Add(newLine);
                updateLineNo = true;
            }
            WarehouseLineController.FocusColumn(currentLine, updateLineNo ? 1 : 0, updateLineNo);
        }

        /// <summary>
        /// Nothing is inserted while the grid reports an invalid row. Holding Ctrl, which the
        /// CtrlIns tooltip points to, calls InsertRow with true as its first argument instead of
        /// false.
        /// </summary>
        private void OnAddCommand()
        {
            if(WarehouseLineController.HasInvalidRow())
            {
                return;
            }
            if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
            {
                WarehouseLineController.InsertRow(true, false);
                return;
            }
            WarehouseLineController.InsertRow(false, false);
        }

        /// <summary>
        /// Passing save false (from InitModel) previews a number, and passing true (from
        /// SaveChanges) takes one. reloadLine is true only on the retry pass.
        /// </summary>
        private string GetNoteNumber(bool save, bool reloadLine)
        {
            string whereClause = GetWhereClause();
            return NumberSeriesDatabaseHelper.GetNumberSeries(save, reloadLine, DbContext, whereClause, true);
        }

        /// <summary>
        /// Issue notes use the issue series key, and every other operation falls back to the
        /// receipt key.
        /// </summary>
        private string GetWhereClause()
        {
            string whereClause = "WarehouseGoodsNoteReceipt";
            if (this.operation == WarehouseOperationEnum.SalesReceipt)
            {
                whereClause = "WarehouseGoodsNoteIssue";
            }
            return whereClause;
        }

        /// <summary>
        /// The ledger rows for this note are loaded first so they are tracked. Then the tracked
        /// ledger rows, the note's lines and the note are marked for removal.
        /// </summary>
        private void ExecuteDelete()
        {
            DbContext.WarehouseLedger.Where(x => x.GoodsNoteId == EditObject.Id).Load();
            ObservableCollection<WarehouseLedger> ledgerLines = DbContext.WarehouseLedger.Local;
            if (ledgerLines != null && ledgerLines.Count > 0)
            {
                DbContext.WarehouseLedger.RemoveRange(ledgerLines);
            }
            DbContext.WarehouseGoodsNoteLine.RemoveRange(EditObject.Lines);
            DbContext.WarehouseGoodsNote.Remove(EditObject);
        }

        /// <summary>
        /// Stock is matched by item name, case-insensitively, not by ItemId, and equals total debit
        /// minus total credit. Example: debits 10 and 5 and a credit of 12 give 3. With no ledger
        /// rows the result is 0.
        /// </summary>
        private decimal GetAvailableQuantity(string itemName)
        {
            DbContext.WarehouseLedger.Where(x => 0 == String.Compare(x.Name, itemName, true)).Load();
            ObservableCollection<WarehouseLedger> ledgerLines =
                new ObservableCollection<WarehouseLedger>(DbContext.WarehouseLedger.Local.Where
                                                               (x => 0 == String.Compare(x.Name, itemName, true)));
            decimal fromLedger = 0;
            if (ledgerLines != null && ledgerLines.Count > 0)
            {
                fromLedger = ledgerLines.Sum(x => x.QuantityDebit);
                fromLedger -= ledgerLines.Sum(x => x.QuantityCredit);
            }
            return fromLedger;
        }

        /// <summary>
        /// The localized template receives name, available, requested and unit name in that order.
        /// For a unit named Pieces (any case), both quantities are cut to whole numbers, so 2.75
        /// shows as 2. Other units use the current culture, and a null unit gives an empty unit
        /// name.
        /// </summary>
        private string FormatMessage(string name, decimal requestedQuantity, decimal available, MeasureUnit unit)
        {
            string res = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:QuantityNotAvailable") + Environment.NewLine;
            String measureUnit = unit == null ? String.Empty : unit.Name;
            if (unit != null && 0 == String.Compare(unit.Name, "Pieces", true))
            {
                int req = (int)requestedQuantity;
                int av = (int)available;
                res = String.Format(res, name, av, req, unit.Name);
            }
            else
            {
                res = String.Format(res, name, available.ToString(CultureInfo.CurrentCulture), requestedQuantity.ToString(CultureInfo.CurrentCulture),measureUnit);
            }

            return res;

        }

        /// <summary>
        /// Lines are sorted by name, runs of equal names (compared case-insensitively) are summed,
        /// and one message is added per name whose total exceeds the ledger stock. At least one
        /// line is required, which IsModelValid ensures. Example with A:2, A:3, B:1: A reaches 5 by
        /// index 1. At index 2, A is checked with 5, then B starts at 1 and is checked as the last
        /// line.
        /// </summary>
        private List<string> CheckIfQunatityIsEnough(WarehouseGoodsNote note)
        {
            List<string> messages = new List<string>();
            List<WarehouseGoodsNoteLine> sortedLines = new List<WarehouseGoodsNoteLine>(note.Lines.OrderBy(x => x.Name));
            string name = sortedLines[0].Name;
            decimal requestedQuantity = 0;
            decimal quantityAvailable = 0;
            if (sortedLines.Count == 1)
            {
                requestedQuantity = sortedLines[0].Quantity;
                quantityAvailable = GetAvailableQuantity(name);
                if (quantityAvailable - requestedQuantity < 0)
                {
                    messages.Add(FormatMessage(name, requestedQuantity, quantityAvailable, sortedLines[0].LineMeasureUnit));
                }
                return messages;
            }

            for (int i = 0; i < sortedLines.Count; i++)
            {
                if (0 == String.Compare(name, sortedLines[i].Name, true))
                {
                    requestedQuantity += sortedLines[i].Quantity;
                }
                else
                {
                    quantityAvailable = GetAvailableQuantity(name);
                    if (quantityAvailable - requestedQuantity < 0)
                    {
                        // The measure unit in the message comes from the last line of the finished
                        // group.
                        messages.Add(FormatMessage(name, requestedQuantity, quantityAvailable, sortedLines[i - 1].LineMeasureUnit));
                    }
                    requestedQuantity = sortedLines[i].Quantity;
                    name = sortedLines[i].Name;
                }
                if(i >= sortedLines.Count -1)
                {
                    quantityAvailable = GetAvailableQuantity(name);
                    if (quantityAvailable - requestedQuantity < 0)
                    {
                        messages.Add(FormatMessage(sortedLines[i].Name, requestedQuantity, quantityAvailable, sortedLines[i].LineMeasureUnit));
                    }
                }
            }
            return messages;
        }

        /// <summary>
        /// Price lists valid on the note date are kept, with a null FromDate or ThruDate treated as
        /// an open bound. The first list, in the order the query returns, that has a line for the
        /// item supplies its SellPrice. If no list has one, the price is 0.
        /// </summary>
        private decimal FindPrice(Item item)
        {
            var priceLists = DbContext.PriceList.Where
                (x => (x.FromDate == null && x.ThruDate == null) ||
                    (x.FromDate <= EditObject.Date && x.ThruDate >= EditObject.Date) ||
                    (x.FromDate == null && x.ThruDate >= EditObject.Date) ||
                    (x.FromDate <= EditObject.Date && x.ThruDate == null)).ToList();
            foreach (var priceList in priceLists)
            {
                PriceListLine line = priceList.Lines.FirstOrDefault(x => x.ItemId == item.Id);
                if (line != null)
                {
                    return line.SellPrice;
                }
            }
            return 0;
        }

        /// <summary>
        /// Builds the draft note dated now. The note type category is found by using the
        /// operation's numeric value as the category number. The own company is placed as supplier
        /// on issue notes and as client on receipts, so the other party must still be chosen.
        /// </summary>
        private WarehouseGoodsNote CreateEditObject(Category category, Company company, string orderNumber)
        {
            WarehouseGoodsNote temp = new WarehouseGoodsNote
            {
                Date = DateTime.Now,
                NoteType = CategoryEnums.GetCategory(CategoryTypeEnum.WarehouseNoteType, (int)operation).Id,
                StatusId = category.Id,
                Lines = new ObservableCollection<WarehouseGoodsNoteLine>(),
                OrderNumber = orderNumber
            };
            if (operation == WarehouseOperationEnum.SalesReceipt)
            {
                temp.SupplierId = company.Id;
                temp.Supplier = company;
            }
            else if (operation == WarehouseOperationEnum.PurchaseOrder)
            {
                temp.ClientId = company.Id;
                temp.Client = company;
            }

            return temp;
        }

        /// <summary>
        /// Turns every tracked employee into a "First Last" display entry with the same Id, so the
        /// selection can be mapped back to the entity.
        /// </summary>
        private ObservableCollection<EmployeeShort> GetBeautifiedEmployees()
        {
            ObservableCollection<EmployeeShort> result = new ObservableCollection<EmployeeShort>();
            foreach (Employee employee in DbContext.Employee.Local)
            {
                EmployeeShort employeeBeautified = new EmployeeShort { Name = employee.FirstName + " " + employee.LastName, Id = employee.Id };
                result.Add(employeeBeautified);
            }
            return result;
        }

        /// <summary>
        /// Used by the deliverer and receiver pickers; only Id is used to find the real Employee.
        /// </summary>
        public class EmployeeShort
        {
            public string Name { get; set; }
            public int Id { get; set; }
        }
    }
}
