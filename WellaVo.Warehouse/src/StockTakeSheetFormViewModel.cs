/*
 * Backs a form for creating, editing and deleting a stock-take sheet, a numbered list of item
 * lines that records on-hand quantities for one warehouse. InitModel must run first: it builds the
 * commands, loads or creates the sheet, and sorts its lines by LineNo. The Up, Down, Delete and
 * Add commands keep each line's position in the list equal to its LineNo minus one. Choosing a
 * warehouse rebuilds the lines from that warehouse's stock detail rows, and queues lines already
 * stored for deletion. On save, the queued lines are removed and new sheets get their number from
 * a number series.
 */
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Data.NumberSeries;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using WellaVo.Resources.Localization;
using MethodDecorator.Fody.Interfaces;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Warehouse
{

    /// <summary>
    /// MEF export with a NonShared creation policy, so each import receives its own instance of the
    /// view model.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class StockTakeSheetFormViewModel : FormViewModelBase<StockTakeSheet>
    {
        #region Field
        private string tooltip;
        private string warehousesRequiredNotificationMessage;
        private StockTakeSheetLine selectedItem;
        private Item item;
        /// <summary>
        /// Set only when an existing sheet is loaded; it stays 0 for a new sheet, so the restore
        /// branch in InitNewStockTakeSheet never applies to one.
        /// </summary>
        private int originalWarehouseId;        
        private Currency currentCurrency;
        private string selectWarehouse;
        private DelegateCommand addCommand;
        private DelegateCommand deleteCommand;
        private DelegateCommand upCommand;
        private DelegateCommand downCommand;
        private Data.Models.Warehouse selectedWarehouse;
        private StockTakeSheetLineGridController stockTakeSheetLineController;
        /// <summary>
        /// Stored lines (Id above 0) that a warehouse switch dropped from the sheet; SaveChanges
        /// deletes them only when DataAction is Update.
        /// </summary>
        private List<StockTakeSheetLine> toRemove = new List<StockTakeSheetLine>();
        #endregion Field

        #region Constructor
        public StockTakeSheetFormViewModel()
        {
            // Read once here and added by CheckForMandatoryData when no warehouse exists.
            warehousesRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:WarehousesRequiredNotificationMessage");
        }
        #endregion Constructor

        #region Property

        public Currency CurrentCurrency
        {
            get
            {
                return currentCurrency;
            }
            set
            {
                if (Equals(currentCurrency, value))
                {
                    return;
                }
                currentCurrency = value;
                OnPropertyChanged("CurrentCurrency");
            }
        }

        public string SelectWarehouse
        {
            get
            {
                return selectWarehouse;
            }
            set
            {
                if (string.Equals(selectWarehouse, value, StringComparison.Ordinal))
                {
                    return;
                }
                selectWarehouse = value;
                OnPropertyChanged("SelectWarehouse");
            }
        }
        public string AddToolTip
        {
            get
            {
                return tooltip;
            }
            set
            {
                if (string.Equals(tooltip, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref tooltip, value);
            }
        }

        public int WarehouseId
        {
            get
            {
                return EditObject.WarehouseId;
            }
            // Writes straight into EditObject and, for any id of 1 or more, rebuilds the lines at
            // once, so picking a warehouse discards unsaved line edits.
            set
            {
                if (WarehouseId == value)
                {
                    return;
                }
                int current = 0;
                SetProperty(ref current, value);
                EditObject.WarehouseId = value;
                if (value > 0)
                {
                    InitNewStockTakeSheet();
                }
                OnPropertyChanged(() => IsWarehouseIdSelected);
                OnPropertyChanged("IsWarehouseIdSelected");
            }
        }

        /// <summary>
        /// Every read runs a database load before returning the context's local collection, so
        /// CheckForMandatoryData queries the database each time it runs.
        /// </summary>
        public ObservableCollection<Data.Models.Warehouse> Warehouse
        {
            get
            {
                DbContext.Warehouse.Load();
                return DbContext.Warehouse.Local;
            }
        }
        /// <summary>
        /// True when the selected line has an item, despite the name.
        /// </summary>
        public bool IsItemDetailNull
        {
            get
            {
                return TempItem != null;
            }
        }

        public bool IsWarehouseIdSelected
        {
            get
            {
                return WarehouseId > 0;
            }
        }
        public DelegateCommand AddCommand
        {
            get
            {
                return addCommand;
            }
            set
            {
                if (Equals(addCommand, value))
                {
                    return;
                }
                addCommand = value;
                OnPropertyChanged("AddCommand");
            }
        }
        public DelegateCommand DeleteCommand
        {
            get
            {
                return deleteCommand;
            }
            set
            {
                if (Equals(deleteCommand, value))
                {
                    return;
                }
                deleteCommand = value;
                OnPropertyChanged("DeleteCommand");
            }
        }
        public DelegateCommand UpCommand
        {
            get
            {
                return upCommand;
            }
            set
            {
                if (Equals(upCommand, value))
                {
                    return;
                }
                upCommand = value;
                OnPropertyChanged("UpCommand");
            }
        }
        public DelegateCommand DownCommand
        {
            get
            {
                return downCommand;
            }
            set
            {
                if (Equals(downCommand, value))
                {
                    return;
                }
                downCommand = value;
                OnPropertyChanged("DownCommand");
            }
        }

        public Data.Models.Warehouse SelectedWarehouse
        {
            get
            {
                return selectedWarehouse;
            }
            set
            {
                if (Equals(selectedWarehouse, value))
                {
                    return;
                }
                selectedWarehouse = value;
                OnPropertyChanged("SelectedWarehouse");
            }
        }

        public StockTakeSheetLine SelectedItem
        {
            get
            {
                return selectedItem;
            }
            // Delete, Up and Down can run only while a line is selected, so their CanExecute state
            // is refreshed on each selection change, as are the item-detail bindings.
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
                OnPropertyChanged("TempItem");
                OnPropertyChanged("IsItemDetailNull");
            }
        }

        public Item TempItem
        {
            get
            {
                return SelectedItem == null ? null : SelectedItem.LineItem;
            }
            // Copies the item's id, name, unit and a price into the selected line; a line must be
            // selected, since SelectedItem is dereferenced without a check.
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
                    SelectedItem.MeasureUnit = value.MeasureUnit;
                    SelectedItem.MeasureUnitId = value.MeasureUnitId;
                    // The price is a sell price taken from a price list that is valid on the sheet
                    // date, or 0 when none lists the item.
                    SelectedItem.UnitPrice = FindPrice(value);
                }
                OnPropertyChanged("IsItemDetailNull");
            }
        }

        public ObservableCollection<Data.Models.Item> ItemList
        {
            // The filter limits only what this query loads; as with any EF DbSet.Local, the
            // collection returned holds every Item entity the context tracks.
            get
            {
                Category unitType = CategoryEnums.GetCategory(CategoryTypeEnum.UnitType, (int)UnitType.Unit);
                DbContext.Item.Where(x => x.CategoryId == unitType.Id && (!x.IsSystem)).Load();
                return DbContext.Item.Local;
            }
        }

        public ObservableCollection<MeasureUnit> MeasureUnitList
        {
            get
            {
                // Loads every unit except the time category; InitNewStockTakeSheet resolves line
                // units from this collection.
                Category timeType = CategoryEnums.GetCategory(CategoryTypeEnum.MeasureUnitType, (int)MeasureUnitType.Time);
                DbContext.MeasureUnit.Where(x => x.CategoryId != timeType.Id).Load();
                return DbContext.MeasureUnit.Local;
            }
        }

        public string Culture
        {
            get
            {
                return CultureInfo.CurrentCulture.Name;
            }
        }

        public StockTakeSheetLineGridController StockTakeSheetLineController
        {
            get
            {
                return stockTakeSheetLineController;
            }
            set
            {
                if (Equals(stockTakeSheetLineController, value))
                {
                    return;
                }
                stockTakeSheetLineController = value;
                OnPropertyChanged("StockTakeSheetLineController");
            }
        }
        public bool IsNotNoteCancelled
        {
            get
            {
                return !EditObject.Cancelled;
            }
        }
        #endregion Property

        #region ComunMenhods
        /// <summary>
        /// Sets up the commands and the sheet; it must run before any command or the warehouse
        /// setter, since they use EditObject and the command fields.
        /// </summary>
        public override void InitModel()
        {
            IsDetail = false;
            DialogResult = false;
            tooltip = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CtrlIns");
            SelectWarehouse = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SelectWarehouse");
            AddCommand = new DelegateCommand(OnAddCommand);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedItem != null);
            UpCommand = new DelegateCommand(OnUpCommand, () => SelectedItem != null);
            DownCommand = new DelegateCommand(OnDownCommand, () => SelectedItem != null);
            // Loads the sheet into the context so the Local lookup in the edit branch can find it
            // without another query.
            DbContext.StockTakeSheet.Where(x => x.Id == this.EditObjectId).Load();
            CurrentCurrency = DbContext.GetMasterCompanyCurrency();
            if (DataAction == DataAction.New)
            {
                string noteNumber = null;
                Employee employee;
                try
                {
                    // Fetches a number with the save flag off for display; SaveChanges replaces
                    // EditObject.No with a number fetched again with the flag on.
                    noteNumber = GetNoteNumber(false, false);
                }
                catch (Exception ex)
                {
                    // Any failure is rethrown with a localized message naming the StockSheetLine
                    // series, with the original exception kept as the inner one.
                    throw new Exception(string.Format(Strings.NoNumberSeriesDefined, "StockSheetLine"), ex);
                }
                employee = DbContext.GetCurrentEmployee();
                EditObject = new StockTakeSheet
                {
                    No = noteNumber,
                    Date = DateTime.Now,
                    StockTakeSheetLines = new ObservableCollection<StockTakeSheetLine>(),
                    EnteredBy = employee?.FullName,
                    Employee = employee,
                    EmployeeId = employee?.Id
                };
                // Returns at once unless the new sheet already carries a warehouse id of 1 or
                // more.
                InitNewStockTakeSheet();
            }
            else
            {
                // Expects the sheet to exist; if the lookup yields null, the next line throws.
                EditObject = DbContext.StockTakeSheet.Local.SingleOrDefault(x => x.Id == EditObjectId);
                originalWarehouseId = EditObject.WarehouseId;
            }
            // Up, Down and Delete treat a line's list index as LineNo minus one, so the lines are
            // rebuilt in LineNo order.
            EditObject.StockTakeSheetLines = new ObservableCollection<StockTakeSheetLine>(EditObject.StockTakeSheetLines.OrderBy(x => x.LineNo));
        }

        public override void CheckForMandatoryData()
        {
            if (!Warehouse.Any())
            {
                NotificationMessages.Add(warehousesRequiredNotificationMessage);
            }
        }

        public override void SaveChanges()
        {
            // Set before saving, so it is true even when the save throws.
            DialogResult = true;
            if (DataAction == DataAction.New)
            {
                bool success = false;
                bool reLoadNumser = false;
                // Added once, outside the retry loop, so a second attempt does not add the entity
                // again.
                DbContext.StockTakeSheet.Add(EditObject);
                // If saving fails, the number series is reloaded and a fresh number is taken, then
                // the save is retried once; if that save fails as well, the exception is rethrown.
                // The flag named success actually means "retry".
                do
                {
                    try
                    {
                        EditObject.No = GetNoteNumber(true, reLoadNumser);
                        base.SaveChanges();
                        success = false;
                    }
                    catch
                    {
                        if (reLoadNumser)
                        {
                            throw;
                        }
                        reLoadNumser = success = true;
                    }
                } while (success);
                return;
            }
            // Delete removes the lines and the sheet, then falls through to the shared save below.
            if (DataAction == DataAction.Delete)
            {
                ExecuteDelete();
            }
            // Queued lines are removed only for updates; a new sheet has none stored, and Delete
            // already removes every line.
            if (DataAction == DataAction.Update && toRemove.Count > 0)
            {
                DbContext.StockTakeSheetLine.RemoveRange(toRemove);
            }
            base.SaveChanges();
        }

        /// <summary>
        /// A sheet without lines is rejected with an alert; otherwise the sheet entity and then
        /// each line are validated, stopping at the first invalid one.
        /// </summary>
        protected override bool IsModelValid()
        {
            if (EditObject.StockTakeSheetLines == null || EditObject.StockTakeSheetLines.Count == 0)
            {
                string message = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MissingStockTakeLines");
                LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Warning");
                MessageService.ShowAlertMessage(message);
                return false;
            }
            var isValid = DbContext.Entry(EditObject).GetValidationResult().IsValid;
            if (isValid)
            {
                foreach (var stockSheetLine in EditObject.StockTakeSheetLines)
                {
                    isValid = DbContext.Entry(stockSheetLine).GetValidationResult().IsValid;
                    if (!isValid)
                    {
                        break;
                    }
                }
            }
            return isValid;
        }

        #endregion ComunMenhods

        #region Method
        private void OnDownCommand()
        {
            // The last line, whose index is Count minus one, cannot move down.
            if (SelectedItem.LineNo - 1 >= EditObject.StockTakeSheetLines.Count - 1)
            {
                return;
            }
            var firstRow = SelectedItem;
            var secondRow = EditObject.StockTakeSheetLines[firstRow.LineNo];
            EditObject.StockTakeSheetLines.RemoveAt(firstRow.LineNo);
            EditObject.StockTakeSheetLines.Insert(firstRow.LineNo - 1, secondRow);
            // SelectedItem ignores an equal value, so this changes nothing unless the selection
            // moved while the list was edited.
            SelectedItem = firstRow;
            EditObject.StockTakeSheetLines[firstRow.LineNo - 1].LineNo--;
            firstRow.LineNo++;
            // Puts the grid's current cell on the first column of the moved line at its new index,
            // then focuses the grid.
            StockTakeSheetLineController.Grid.CurrentCellInfo = new Telerik.Windows.Controls.GridViewCellInfo(
                StockTakeSheetLineController.Grid.Items[firstRow.LineNo - 1], StockTakeSheetLineController.Grid.Columns[0]);
            StockTakeSheetLineController.Grid.Focus();
        }

        /// <summary>
        /// Moves the selected line up one place; the row taken at index LineNo minus one is the
        /// selected line itself.
        /// </summary>
        private void OnUpCommand()
        {
            if (SelectedItem.LineNo < 2)
            {
                return;
            }
            var firstRow = SelectedItem;
            var secondRow = EditObject.StockTakeSheetLines[firstRow.LineNo - 1];
            EditObject.StockTakeSheetLines.RemoveAt(firstRow.LineNo - 1);
            EditObject.StockTakeSheetLines.Insert(firstRow.LineNo - 2, secondRow);
            SelectedItem = firstRow;
            EditObject.StockTakeSheetLines[firstRow.LineNo - 1].LineNo++;
            firstRow.LineNo--;
            StockTakeSheetLineController.Grid.CurrentCellInfo = new Telerik.Windows.Controls.GridViewCellInfo(
                StockTakeSheetLineController.Grid.Items[firstRow.LineNo - 1], StockTakeSheetLineController.Grid.Columns[0]);
            StockTakeSheetLineController.Grid.Focus();
        }

        private void OnDeleteCommand()
        {
            bool isLastRow = false;
            // Taken before the grid controller deletes the row, since that index is what is
            // focused afterwards.
            var columnIndex = SelectedItem.LineNo - 1;
            StockTakeSheetLineController.DeleteRow();

            if (EditObject.StockTakeSheetLines.Count == 0)
            {
                var emptyline = new StockTakeSheetLine();
                emptyline.StockSheet = EditObject;
                emptyline.LineNo = 1;
                EditObject.StockTakeSheetLines.Add(emptyline);
                isLastRow = true;
            }
            StockTakeSheetLineController.FocusColumn(columnIndex, isLastRow ? 1 : 0, isLastRow);
        }

        /// <summary>
        /// Does nothing while the grid controller reports an invalid row; holding Shift passes true
        /// to InsertRow.
        /// </summary>
        private void OnAddCommand()
        {
            if (StockTakeSheetLineController.HasInvalidRow())
            {
                return;
            }
            if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)
            {
                StockTakeSheetLineController.InsertRow(true);
                return;
            }
            StockTakeSheetLineController.InsertRow();
        }

        /// <summary>
        /// Both flags are passed through to the number-series helper for the series key
        /// WarehouseStockTakeSheet.
        /// </summary>
        private string GetNoteNumber(bool save, bool reloadLine)
        {
            return NumberSeriesDatabaseHelper.GetNumberSeries(save, reloadLine, DbContext, "WarehouseStockTakeSheet", true);
        }

        private void ExecuteDelete()
        {

            DbContext.StockTakeSheetLine.RemoveRange(EditObject.StockTakeSheetLines);
            DbContext.StockTakeSheet.Remove(EditObject);
        }

        /// <summary>
        /// Scans the price lists valid on the sheet date, treating a null FromDate or ThruDate as
        /// open, and returns the SellPrice of the first one with a line for the item. The lists are
        /// not sorted, so when several match, query order decides.
        /// </summary>
        private decimal FindPrice(Item item)
        {
            foreach (var pricelist in DbContext.PriceList.Where(x => (x.FromDate == null && x.ThruDate == null)
                                 || (x.FromDate <= EditObject.Date && x.ThruDate >= EditObject.Date)
                                 || (x.FromDate == null && x.ThruDate >= EditObject.Date)
                                 || (x.FromDate <= EditObject.Date && x.ThruDate == null)).ToList())
            {
                var line = pricelist.Lines.FirstOrDefault(x => x.ItemId == item.Id);
                if (line == null)
                {
                    continue;
                }
                return line.SellPrice;
            }
            return 0m;
        }

        /// <summary>
        /// Rebuilds the lines from the warehouse's detail rows, one line per item name, with
        /// on-hand quantity equal to total debit minus total credit.
        /// </summary>
        private void InitNewStockTakeSheet()
        {
            if (EditObject.WarehouseId < 1)
            {
                return;
            }
            // Switching back to the warehouse the saved sheet was loaded with restores its stored
            // lines from the database, in LineNo order as after loading. Lines queued for removal
            // by an earlier switch are then forgotten.
            if (originalWarehouseId > 0 && originalWarehouseId == WarehouseId)
            {
                toRemove.Clear();
                EditObject.StockTakeSheetLines = new ObservableCollection<StockTakeSheetLine>(DbContext.StockTakeSheetLine.Where(x => x.StockTakeSheetId == EditObject.Id).OrderBy(x => x.LineNo).ToList());
                OnPropertyChanged(() => EditObject);
                return;
            }
            // Sorting by Name puts the rows of each item next to each other, which the grouping
            // loop below needs.
            var lineDetails = new ObservableCollection<StockTakeLineDetail>(DbContext.StockTakeLineDetail.Where(x => x.WarehouseId == EditObject.WarehouseId).OrderBy(x => x.Name).ToList());
            // With no detail rows the current lines stay as they are and nothing is queued for
            // removal.
            if (lineDetails == null || lineDetails.Count == 0)
            {
                return;
            }
            // Stored lines are queued before the collection is replaced, so the save can delete
            // them.
            foreach (var stockTakeSheetLine in EditObject.StockTakeSheetLines)
            {
                if (stockTakeSheetLine.Id > 0)
                {
                    toRemove.Add(stockTakeSheetLine);
                }
            }
            EditObject.StockTakeSheetLines = new ObservableCollection<StockTakeSheetLine>();
            int i = 0;
            // Running totals start from the first row; each group is written out when the name
            // changes or the last row is reached.
            var o = lineDetails[0];

            decimal totalQtyDebit = o.QuantityDebit, totalQtyCredit = o.QuantityCredit;

            for (int k = 1; k < lineDetails.Count; k++)
            {
                // Names are compared ignoring case, so rows differing only in letter case fall in
                // one group.
                if (!(string.Compare(o.Name, lineDetails[k].Name, true) == 0))
                {
                    // Single throws when no unit in MeasureUnitList has the row's unit id.
                    var m = MeasureUnitList.Single(x => x.Id == o.MeasureUnitId);
                    var r = new StockTakeSheetLine()
                    {
                        Name = o.Name,
                        MeasureUnitId = m.Id,
                        LineNo = i + 1,
                        OnhandQty = totalQtyDebit - totalQtyCredit,
                        ItemId = o.ItemId,
                        MeasureUnit = m,
                        Code = o.Code,
                        StockTakeSheetId = EditObject.Id,
                        StockSheet = EditObject
                    };
                    // Items whose balance nets to zero get no line, and no line number.
                    if (r.OnhandQty != 0)
                    {
                        i++;
                        EditObject.StockTakeSheetLines.Add(r);
                    }
                    totalQtyDebit = lineDetails[k].QuantityDebit;
                    totalQtyCredit = lineDetails[k].QuantityCredit;
                    o = lineDetails[k];
                }
                else
                {
                    totalQtyDebit += lineDetails[k].QuantityDebit;
                    totalQtyCredit += lineDetails[k].QuantityCredit;
                }
                // On the last row, the group still open, whether just started or just extended, is
                // written out.
                if (k == lineDetails.Count - 1)
                {
                    var m = new StockTakeSheetLine()
                    {
                        Name = o.Name,
                        MeasureUnitId = o.MeasureUnitId,
                        LineNo = i + 1,
                        OnhandQty = totalQtyDebit - totalQtyCredit,
                        ItemId = o.ItemId,
                        Code = o.Code,
                        StockTakeSheetId = EditObject.Id,
                        StockSheet = EditObject,
                        MeasureUnit = MeasureUnitList.Single(x => x.Id == o.MeasureUnitId)
                    };
                    if (m.OnhandQty != 0)
                    {
                        i++;
                        EditObject.StockTakeSheetLines.Add(m);
                    }
                }
            }
            // With one row the loop body never runs, so that row is turned into a line here.
            if (lineDetails.Count == 1)
            {
                var stockTakeSheetLine = new StockTakeSheetLine()
                {
                    Name = o.Name,
                    MeasureUnitId = o.MeasureUnitId,
                    LineNo = i + 1,
                    OnhandQty = totalQtyDebit - totalQtyCredit,
                    ItemId = o.ItemId,
                    Code = o.Code,
                    StockTakeSheetId = EditObject.Id,
                    StockSheet = EditObject,
                    MeasureUnit = MeasureUnitList.Single(x => x.Id == o.MeasureUnitId)
                };
                if (stockTakeSheetLine.OnhandQty != 0)
                {
                    i++;
                    EditObject.StockTakeSheetLines.Add(stockTakeSheetLine);
                }
            }
            // The lines collection was replaced rather than edited, so bindings are told
            // EditObject changed.
            OnPropertyChanged(() => EditObject);
        }
        #endregion Method
    }
}
