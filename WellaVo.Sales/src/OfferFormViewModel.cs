/*
 * Backs the offer (quote) form by creating, copying or loading an offer, showing its lines as
 * OfferLineVM rows and writing them back to the database. InitModel picks the path from DataAction
 * and then sets BuyerId, which loads the buyer's finance record and queues a recalculation of
 * every line and of the offer total. Saving first claims a shared lock row in the Setup table,
 * then StoreOffer copies each row view model onto an OfferLine entity, numbers new offers and
 * calls the base save. The grid commands reorder, add and delete rows through OfferGridControler,
 * which must be set before any of them runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Data.NumberSeries;
using WellaVo.Infrastructure;
using WellaVo.Resources.Localization;
using Omu.ValueInjecter;
using Telerik.Windows.Controls;
using Category = WellaVo.Data.Models.Category;
using WPFLocalizeExtension.Extensions;
using Telerik.Windows.Controls.GridView;

namespace WellaVo.Sales
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class OfferFormViewModel : GridModel<Offer, OfferLine, OfferLineVM>
    {
        /// <summary>
        /// Status numbers are category "No" values, not database ids; GetCategoryTypeItemId turns
        /// them into the OfferStatusId values that are compared and stored.
        /// </summary>
        private const int NotPrintedStatusNo = 1;
        private const int PrintedStatusNo = 2;
        private const int CanceledStatusNo = 4;
        /// <summary>
        /// Grid column that gets focus when a delete leaves only the fresh blank row.
        /// </summary>
        private const int ArticleCodeColumnIndex = 1;

        private string offerTitle;
        private DateTime editObjectDate;
        private int? buyerId;
        /// <summary>
        /// Buyer's finance record whose ThruDate is null, passed to each line's Calculate; reset to
        /// null when the buyer is cleared.
        /// </summary>
        private CompanyFinance buyerFinanceInfo;
        /// <summary>
        /// Status as loaded; StoreOffer compares it with the draft status to detect a change from
        /// draft to printed during this session.
        /// </summary>
        private int oldOfferStatusId;
        private OfferGridController offerGridController;
        private ObservableCollection<OfferLineVM> offerLines;
        private bool isBuyerValid;
        /// <summary>
        /// Localized once per instance, when the view model is constructed.
        /// </summary>
        private readonly string buyersRequiredNotificationMessage =
            LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:BuyersRequiredNotificationMessage");

        private readonly string paymentMethodsRequiredNotificationMessage =
            LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PaymentMethodsRequiredNotificationMessage");

        /// <summary>
        ///     Default constructor
        /// </summary>
        public OfferFormViewModel()
        {
        }

        public OfferGridController OfferGridControler
        {
            get { return offerGridController; }
            set
            {
                // Equal values return early, so no change notification is raised.
                if (Equals(offerGridController, value))
                {
                    return;
                }

                offerGridController = value;
                RaisePropertyChanged("OfferGridControler");
            }
        }

        public string OfferTitle
        {
            get { return offerTitle; }
            set
            {
                if (string.Equals(offerTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                // The ordinal check above makes an unchanged title raise nothing.
                this.SetProperty(ref offerTitle, value, "OfferTitle");
            }
        }

        /// <summary>
        ///     Gets or sets the current edit object date.
        /// </summary>
        /// <value>The current edit object date.</value>
        public DateTime EditObjectDate
        {
            get { return editObjectDate; }
            set
            {
                if (EqualityComparer<DateTime>.Default.Equals(editObjectDate, value))
                {
                    return;
                }

                // The field is stored first because SetTitle reads editObjectDate, and the
                // entity's Date is kept in step with it.
                this.SetProperty(ref editObjectDate, value, "EditObjectDate");
                EditObject.Date = editObjectDate;
                SetTitle();
            }
        }

        /// <summary>
        ///     Gets or sets the quote lines.
        /// </summary>
        /// <value>The quote lines.</value>
        public ObservableCollection<OfferLineVM> OfferLines
        {
            get { return offerLines; }
            set
            {
                if (Equals(offerLines, value))
                {
                    return;
                }

                offerLines = value;
                RaisePropertyChanged("OfferLines");
            }
        }

        /// <summary>
        ///     All item list
        /// </summary>
        /// <value>The item list.</value>
        public ObservableCollection<Item> ItemList
        {
            get
            {
                // Each read queries the database again; Local holds every tracked Item, so system
                // items loaded by other queries can appear too.
                DbContext.Item.Where(x => !x.IsSystem).Load();
                return DbContext.Item.Local;
            }
        }

        /// <summary>
        ///     All VAT rates list
        /// </summary>
        /// <value>The VAT rate list.</value>
        public ObservableCollection<VatRate> VatRateList
        {
            get
            {
                // Same load-then-Local pattern as ItemList, so each read runs a query.
                DbContext.VatRate.Load();
                return DbContext.VatRate.Local;
            }
        }

        /// <summary>
        ///     All payment terms list
        /// </summary>
        /// <value>The payment term list.</value>
        public ObservableCollection<PaymentTerms> PaymentTermsList
        {
            get
            {
                DbContext.PaymentTerms.Load();
                return DbContext.PaymentTerms.Local;
            }
        }

        /// <summary>
        ///     Gets all measure units.
        /// </summary>
        /// <value>
        ///     The measure unit list.
        /// </value>
        public ObservableCollection<MeasureUnit> MeasureUnitList
        {
            get
            {
                DbContext.MeasureUnit.Load();
                return DbContext.MeasureUnit.Local;
            }
        }

        /// <summary>
        ///     Gets the buyers list.
        /// </summary>
        /// <returns>All active, non active + selected in db, companies</returns>
        public ObservableCollection<Company> BuyerList
        {
            // Builds a new collection on every read, so each binding or Any() call runs the query
            // again.
            get { return GetBuyerList(); }
        }

        private ObservableCollection<Company> GetBuyerList()
        {
            List<Company> list;
            // New offers list active companies other than the seller; other actions also keep the
            // offer's current buyer even if inactive, since && binds tighter than ||.
            if (DataAction == DataAction.Insert)
            {
                // don't include the active company
                list =
                    DbContext.Company.Where(
                        x => x.IsActive && x.Id != EditObject.SellerId)
                        .ToList();
            }
            else
            {
                // include companies that are not active, don't include the active company
                list =
                    DbContext.Company.Where(
                        x =>
                            x.IsActive && x.Id != EditObject.SellerId ||
                            x.Id == EditObject.BuyerId)
                        .ToList();
            }
            return new ObservableCollection<Company>(list);
        }

        public ObservableCollection<Category> PaymentMethodList
        {
            get { return CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.PaymentMethod); }
        }

        public ObservableCollection<Category> OfferStatusList
        {
            get
            {
                var statuses = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.OfferStatus);
                // Once printed, only the printed and canceled statuses stay selectable, so a
                // printed offer can only remain printed or be canceled.
                if (IsPrinted)
                {
                    statuses =
                        new ObservableCollection<Category>(
                            statuses.Where(i => i.No == CanceledStatusNo || i.No == PrintedStatusNo));
                }
                return statuses;
            }
        }

        public int OfferStatusId
        {
            get { return EditObject.OfferStatusId; }
            set
            {
                if (OfferStatusId == value)
                {
                    return;
                }
                EditObject.OfferStatusId = value;
                // Text and cancel flag depend on the id, so they are notified with it.
                OnPropertyChanged(() => OfferStatus);
                OnPropertyChanged(() => IsCanceledOnStatus);
                RaisePropertyChanged("OfferStatusId");
            }
        }

        public string OfferStatus
        {
            get
            {
                // The resource key is "WellaVo.Resources:Strings:" plus the category Name; Single
                // throws if no status in the possibly filtered list matches the current id.
                return
                    LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:" +
                                                           OfferStatusList.Single(d => d.Id == EditObject.OfferStatusId).Name);
            }
        }

        /// <summary>
        ///     Gets or sets the buyer id.
        /// </summary>
        /// <value>The buyer id.</value>
        public int? BuyerId
        {
            get { return buyerId; }
            set
            {
                if (Nullable.Equals(buyerId, value))
                {
                    return;
                }
                this.SetProperty(ref buyerId, value, "BuyerId");
                // A null buyer always marks the buyer as invalid and a set one as valid.
                IsBuyerValid = value != null;

                // Clearing the buyer stores 0 rather than null in the entity and drops bottom-up
                // pricing; lines are not recalculated in this branch.
                if (value == null)
                {
                    EditObject.BuyerId = 0;
                    EditObject.Buyer = null;
                    buyerFinanceInfo = null;
                    EditObject.IsBottomUp = false;
                }
                else
                {
                    var buyerFinanceInfo = DbContext.CompanyFinance.SingleOrDefault(x => x.CompanyId == buyerId && x.ThruDate == null);
                    if (buyerFinanceInfo != null)
                    {
                        // The buyer's VAT number is the two registration parts joined with no
                        // separator.
                        EditObject.BuyerVatNo = buyerFinanceInfo.VatRegNo1 + buyerFinanceInfo.VatRegNo2;
                    }
                    else
                    {
                        EditObject.BuyerVatNo = null;
                    }
                    
                    EditObject.BuyerId = buyerId;
                    // Bottom-up is true only when a finance record exists and its discount type
                    // equals ButtomUpDiscountType.
                    EditObject.IsBottomUp = buyerFinanceInfo != null && buyerFinanceInfo.DiscountTypeId == EnumConstants.ButtomUpDiscountType.Id;
                    // Loads the buyer's contacts and all finance records into the context for
                    // later use by the form.
                    DbContext.CompanyContact.Where(x => x.CompanyId == buyerId).Load();
                    DbContext.CompanyFinance.Where(x => x.CompanyId == buyerId).Load();
                    // The field is set before CaluclateOffer queues work that reads it.
                    this.buyerFinanceInfo = buyerFinanceInfo;
                    CaluclateOffer();
                }
            }
        }

        public bool IsLocked
        {
            get { return IsCanceled || IsPrinted; }
        }

        /// <summary>
        ///     Gets a value indicating whether this instance is canceled.
        /// </summary>
        /// <value><c>true</c> if this instance is canceled; otherwise, <c>false</c>.</value>
        public bool IsCanceled
        {
            get
            {
                // True when the status id equals the id of the category with No 4.
                return EditObject.OfferStatusId == CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.OfferStatus, CanceledStatusNo);
            }
        }

        public bool IsCanceledOnStatus
        {
            get { return IsCanceled; }
        }

        public bool IsPrinted
        {
            get { return EditObject.OfferStatusId == CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.OfferStatus, PrintedStatusNo); }
        }

        public string NotesText
        {
            get { return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:OfferReverseChargeWarning"); }
        }

        /// <summary>
        /// Offers are not paid, so they send no payment reminder; the form raises this after each
        /// row edit as the invoice form does.
        /// </summary>
        public bool IsReminderEnabled => false;

        public bool IsBuyerValid
        {
            get { return isBuyerValid; }
            set
            {
                if (isBuyerValid == value)
                {
                    return;
                }
                isBuyerValid = value;
                RaisePropertyChanged("IsBuyerValid");
            }
        }

        /// <summary>
        ///     Init model
        /// </summary>
        public override void InitModel()
        {
            // Calculable stays false while lines are built; it is set back to true only on the
            // copy and edit paths, after BuyerId is assigned.
            Calculable = false;
            OfferLines = new ObservableCollection<OfferLineVM>();

            if (DataAction == DataAction.Insert)
            {
                InitCreateAction();
            }
            else
            {
                if (DataAction == DataAction.Copy)
                {
                    // Copy builds a new offer from the old one, clears navigation references so
                    // only the foreign-key ids carry over, and zeroes both ids so the copy is
                    // saved as an insert.
                    var originalOfferId = EditObjectId;
                    var old = DbContext.Offer.First(x => x.Id == originalOfferId);
                    var linesOld = DbContext.OfferLine.Where(x => x.OfferId == originalOfferId).OrderBy(x => x.LineNo).ToList();
                    EditObject = new Offer();
                    EditObject.InjectFrom(old);
                    EditObject.OfferLines = new ObservableCollection<OfferLine>();
                    EditObject.CreatedBy = null;
                    EditObject.Buyer = null;
                    EditObject.PaymentMethod = null;
                    EditObject.OfferStatus = null;
                    EditObject.Date = DateTime.Now;
                    EditObjectId = 0;
                    EditObject.Id = 0;
                    // The copy's number is derived from the source number with
                    // GetNextNumberWithDecimalPoint.
                    EditObject.No = NumberSeriesDatabaseHelper.GetNextNumberWithDecimalPoint(old.No, DbContext, "OfferNo", true);

                    // The source offer is tracked by the context, so this archive flag is written
                    // on the next save.
                    old.WasArchivated = true;
                    OfferLines = new ObservableCollection<OfferLineVM>();
                    foreach (var line in linesOld)
                    {
                        // Calculatable is off while InjectFrom sets the fields and turned on
                        // afterwards; Id 0 makes StoreOffer add the line as new.
                        var vm = new OfferLineVM(DbContext) {ItemList = ItemList, Calculatable = false};
                        vm.InjectFrom(line);
                        vm.Calculatable = true;
                        vm.Id = 0;
                        vm.Offer = EditObject;
                        vm.OfferId = 0;
                        OfferLines.Add(vm);
                    }
                }
                else
                {
                    // load the offer
                    EditObject = DbContext.Offer.Single(x => x.Id == EditObjectId);
                    // Lines are ordered by LineNo so row positions match line numbers, which the
                    // move commands rely on.
                    var offerLines =
                        new ObservableCollection<OfferLine>(DbContext.OfferLine.Where(x => x.OfferId == EditObject.Id).OrderBy(x => x.LineNo));
                    foreach (var line in offerLines)
                    {
                        var vm = new OfferLineVM(DbContext) {Calculatable = false};
                        vm.ItemList = ItemList;
                        vm.InjectFrom(line);
                        vm.Calculatable = true;
                        OfferLines.Add(vm);
                    }
                }

                // Value throws if a loaded offer has no buyer; the setter loads finance data and
                // queues recalculation.
                BuyerId = EditObject.BuyerId.Value;
                SelectedItem = null;
                Calculable = true;
                // Seller contacts are loaded only on the copy and edit paths; new offers skip
                // this.
                DbContext.CompanyContact.Where(x => x.CompanyId == EditObject.SellerId).Load();
            }

            // Both values are captured after every path; the date setter fires because the field
            // still holds default(DateTime).
            oldOfferStatusId = EditObject.OfferStatusId;
            EditObjectDate = EditObject.Date;
        }


        public override void CheckForMandatoryData()
        {
            // Empty lookup lists only add notification messages; nothing here blocks further work.
            if (!BuyerList.Any())
            {
                NotificationMessages.Add(buyersRequiredNotificationMessage);
            }

            if (!PaymentMethodList.Any())
            {
                NotificationMessages.Add(paymentMethodsRequiredNotificationMessage);
            }
        }

        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Copies each row view model into a fresh OfferLine that the context does not track; used
        /// for saving, validation and totals.
        /// </summary>
        public ObservableCollection<OfferLine> GetOfferLines()
        {
            var list = new ObservableCollection<OfferLine>();
            foreach (var t in OfferLines)
            {
                var line = new OfferLine();
                line.InjectFrom(t);
                list.Add(line);
            }
            return list;
        }

        /// <summary>
        ///     Save changes (Insert, Update)
        /// </summary>
        public override void SaveChanges()
        {
            HasError = false;
            // A fresh GUID per save identifies this session's claim on the Setup LockId row.
            var lockId = Guid.NewGuid();
            try
            {
                // The update succeeds only while Value is null, so at most one session holds the
                // lock. If two users save at once and the first sets A, the second update matches
                // no row.
                DbContext.Database.ExecuteSqlCommand("update Setup set value = @p0 where Name = 'LockId' and Value is null", lockId.ToString());

                // Counting the rows that hold our GUID confirms the claim; a count of 0 means
                // another session holds the lock, so the save is abandoned with an alert.
                if (DbContext.Database.SqlQuery<int>("select count(*) from Setup where name = 'LockId' and value = @p0", lockId.ToString())
                        .FirstOrDefault() < 1)
                {
                    // update not performed
                    HasError = true;
                    RadWindow.Alert(
                        LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:OfferFailed"));
                    return;
                }

                StoreOffer();
            }
            finally
            {
                // Runs on every exit, but clears the row only when it still holds our GUID, so
                // another session's lock is never released.
                DbContext.Database.ExecuteSqlCommand(
                    "update Setup set value = null where Name = 'LockId' and Value = @p0", lockId.ToString());
            }
        }

        public void StoreOffer()
        {
            // Blank stored names are filled from the related company, with the buyer looked up by
            // id when its navigation is null.
            if (string.IsNullOrWhiteSpace(EditObject.SellerName))
            {
                EditObject.SellerName = EditObject.Seller.Name;
            }
            if (string.IsNullOrWhiteSpace(EditObject.BuyerName))
            {
                EditObject.BuyerName = (EditObject.Buyer ?? DbContext.Company.Single(x => x.Id == EditObject.BuyerId)).Name;
            }
            var lines = GetOfferLines();

            // Tracked lines of this offer; rows with an existing id are copied onto them, and
            // Single throws if an id is not among them.
            var old = new ObservableCollection<OfferLine>(
                DbContext.OfferLine.Where(x => x.OfferId == EditObject.Id).OrderBy(x => x.LineNo).ToList());

            foreach (var line in lines)
            {
                // Id 0 marks rows from a copy, from a new offer or newly added in the grid.
                if (line.Id == 0)
                {
                    DbContext.OfferLine.Add(line);
                }
                else
                {
                    var originalLine = old.Single(x => x.Id == line.Id);
                    originalLine.InjectFrom(line);
                }
            }

            if (DataAction != DataAction.Delete)
            {
                if (DataAction == DataAction.Insert)
                {
                    // New offers take a number from the series at save time, replacing the preview
                    // number set in InitCreateAction.
                    EditObject.No = NumberSeriesDatabaseHelper.GetNumberSeries(true, true, DbContext, "OfferNo", true);
                    DbContext.Offer.Add(EditObject);
                }

                base.SaveChanges();
                // When the base save flags an error, the upload step is skipped.
                if (HasError)
                {
                    return;
                }

                if (ApplicationSettings.HasDocuWareRights)
                {
                    // Reloads the offer with its related data; the as cast yields null if Offer
                    // does not implement IDocuWareDocument.
                    var document = DbContext.Offer
                        .Include(x => x.OfferStatus)
                        .Include(x => x.CreatedBy)
                        .Include(x => x.CurrencyDetail)
                        .Include(x => x.PaymentMethod)
                        .FirstOrDefault(x => x.Id == EditObject.Id) as IDocuWareDocument;

                    // Uploads only when the status moved from draft to printed in this session and
                    // the offer has no document id yet.
                    if (DocuwareConnectionHelper.HasDocuware && IsPrinted && oldOfferStatusId == EnumConstants.OfferDraftStatus.Id &&
                        !EditObject.DocuwareDocumentId.HasValue)
                    {
                        UploadDocumentToDocuWare(null, EditObject.Id, document, DocuwareFieldsType.Offers);
                    }
                }
            }

            else
            {
                // On delete the line loop above has already run, then the offer itself is removed
                // and saved.
                DbContext.Offer.Remove(EditObject);
                base.SaveChanges();
            }
        }

        /// <summary>
        /// Recalculates the specified row
        /// </summary>
        /// <param name="line"></param>
        public void CalculateLine(OfferLineVM line)
        {
            // A stored buyer id above 0 uses the full calculation with the cached finance record;
            // otherwise only the company discount is applied before a plain Calculate.
            if (EditObject.BuyerId != null && EditObject.BuyerId > 0)
            {
                line.Calculate(EditObject.BuyerId.Value, buyerFinanceInfo, DbContext);
            }
            else
            {
                if (BuyerId != null)
                {
                    var discount = line.GetDiscountForCompany(DbContext, BuyerId.Value);
                    if (discount.HasValue)
                    {
                        line.DiscountPct = discount.Value;
                    }
                }

                line.Calculate();
            }
        }

        /// <summary>
        ///     Moves selected line one row down
        /// </summary>
        protected override void OnDownCommand()
        {
            // LineNo is 1-based, so the last row (LineNo - 1 equal to Count - 1) cannot move down.
            if (SelectedItem.LineNo - 1 >= OfferLines.Count - 1)
            {
                return;
            }
            var line = SelectedItem;
            // Swap works on the row below: with three rows and LineNo 2, OfferLines[2] is moved to
            // index 1, pushing the selected row to index 2.
            var temp = OfferLines[line.LineNo];
            OfferLines.RemoveAt(line.LineNo);
            OfferLines.Insert(line.LineNo - 1, temp);
            SelectedItem = line;
            // After the insert, index LineNo - 1 holds the moved neighbour, whose number drops (3
            // to 2) while the selected row's rises (2 to 3).
            OfferLines[line.LineNo - 1].LineNo--;
            line.LineNo++;
            // Focus follows the selected row to its new index, in the first column.
            OfferGridControler.Grid.CurrentCellInfo = new GridViewCellInfo(OfferGridControler.Grid.Items[line.LineNo - 1],
                OfferGridControler.Grid.Columns[0]);
            OfferGridControler.Grid.Focus();
        }

        /// <summary>
        ///     Moves selected line one row up
        /// </summary>
        protected override void OnUpCommand()
        {
            // Row 1 cannot move up.
            if (SelectedItem.LineNo < 2)
            {
                return;
            }
            var line = SelectedItem;
            // Here the moved item is the selected row itself: with LineNo 3 it leaves index 2 and
            // is inserted at index 1.
            var temp = OfferLines[line.LineNo - 1];
            OfferLines.RemoveAt(line.LineNo - 1);
            OfferLines.Insert(line.LineNo - 2, temp);
            SelectedItem = line;
            // Index LineNo - 1 now holds the former upper neighbour, which goes from 2 to 3 while
            // the selected row goes from 3 to 2.
            OfferLines[line.LineNo - 1].LineNo++;
            line.LineNo--;
            OfferGridControler.Grid.CurrentCellInfo = new GridViewCellInfo(OfferGridControler.Grid.Items[line.LineNo - 1],
                OfferGridControler.Grid.Columns[0]);
            OfferGridControler.Grid.Focus();
        }

        /// <summary>
        ///     Deletes selected lines
        /// </summary>
        protected override void OnDeleteCommand()
        {
            var last = false;
            // Index is captured before DeleteRow so the focus target does not depend on the
            // selection after deletion.
            var rowIndex = SelectedItem.LineNo - 1; // index base 0
            OfferGridControler.DeleteRow();
            // The grid never stays empty: a blank line numbered 1 is added and focus goes to its
            // article code column.
            if (OfferLines.Count == 0)
            {
                var newOfferLine = new OfferLineVM(DbContext) {Offer = EditObject, ItemList = ItemList, LineNo = 1};
                OfferLines.Add(newOfferLine);
                last = true;
            }

            OfferGridControler.FocusColumn(rowIndex, last ? ArticleCodeColumnIndex : 0, last);
        }

        /// <summary>
        ///     Adds new lines
        /// </summary>
        protected override void OnAddCommand()
        {
            if (OfferGridControler.HasInvalidRow())
            {
                return;
            }

            // Holding Shift passes true as the first InsertRow argument; rows are not added while
            // the grid reports an invalid row.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)
            {
                OfferGridControler.InsertRow(true, false);
            }
            else
            {
                OfferGridControler.InsertRow(false, false);
            }
        }

        /// <summary>
        /// Checks if the model is valid
        /// </summary>
        /// <returns></returns>
        protected override bool IsModelValid()
        {
            // Duplicate line numbers throw instead of returning false; then the offer is
            // validated, then each copied line until the first invalid one.
            CheckLineNumbers(OfferLines);
            var valid = DbContext.Entry(EditObject).GetValidationResult().IsValid;

            if (valid)
            {
                var lines = GetOfferLines();
                foreach (var line in lines)
                {
                    valid = DbContext.Entry(line).GetValidationResult().IsValid;
                    if (!valid)
                    {
                        break;
                    }
                }
            }

            return valid;
        }

        private void InitCreateAction()
        {
            // New offers start in the status whose category No is 1.
            var defaultStatus = CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.OfferStatus, NotPrintedStatusNo);
            EditObject = new Offer {OfferStatusId = defaultStatus, Date = DateTime.Now};
            EditObject.Seller = DbContext.GetCurrentCompany();
            EditObject.Seller.Id = EditObject.Seller.Id; // force load
            EditObject.CreatedBy = DbContext.GetCurrentEmployee();
            // With no current employee, CreatedById stays null.
            EditObject.CreatedById = EditObject.CreatedBy?.Id;
            CompanyFinance companyFinance = null;
            // The seller needs exactly one finance record with no end date; a query failure (such
            // as two open records) or a missing record both raise the localized missing-data
            // error.
            try
            {
                companyFinance =
                    DbContext.CompanyFinance.SingleOrDefault(x => x.CompanyId == EditObject.Seller.Id && x.ThruDate == null);
            }
            catch (Exception e)
            {
                throw new Exception(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MissingCompanyFinanceDataOffer"), e);
            }
            if (companyFinance == null)
            {
                throw new Exception(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MissingCompanyFinanceDataOffer"));
            }
            // Seller VAT number is built from the two registration parts, like the buyer's.
            EditObject.SellerVatNo = companyFinance.VatRegNo1 + companyFinance.VatRegNo2;
            EditObject.CurrencyDetail = DbContext.GetMasterCompanyCurrency();
            // The field is already null here, so the setter returns at once and IsBuyerValid keeps
            // its default false.
            BuyerId = null;
            // Preview number with no previous number; StoreOffer assigns the final one on insert.
            EditObject.No = NumberSeriesDatabaseHelper.GetNextNumberWithDecimalPoint(null, DbContext, "OfferNo", false);

            // create one line
            var line = new OfferLine {LineNo = 1, Quantity = 1, Offer = EditObject};
            var offerLine = new OfferLineVM(DbContext);
            offerLine.InjectFrom(line);
            offerLine.ItemList = ItemList;
            offerLine.Calculatable = true;
            OfferLines.Add(offerLine);
        }

        private void CheckLineNumbers(ObservableCollection<OfferLineVM> lines)
        {
            // Any repeated LineNo stops validation with an exception.
            var takenNumbers = new List<int>();
            foreach (var line in lines)
            {
                if (takenNumbers.Contains(line.LineNo))
                {
                    throw new ArgumentException(Strings.DuplicateLineNumber);
                }
                takenNumbers.Add(line.LineNo);
            }
        }

        private void SetTitle()
        {
            // Title is the localized word for offer, the offer number, then the date in the
            // current culture's short date format.
            var titleString = "{0} {1} / {2:d}";
            OfferTitle = string.Format(titleString,
                LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Offer"), EditObject.No,
                EditObjectDate);
        }

        private void CaluclateOffer()
        {
            // Queued on the UI dispatcher, so buyer fields and lines are read when it runs; each
            // line is recalculated, then the offer totals come from fresh copies of the lines.
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                foreach (var line in OfferLines)
                {
                    if (EditObject.BuyerId != null && EditObject.BuyerId > 0)
                    {
                        line.Calculate(EditObject.BuyerId.Value, buyerFinanceInfo, DbContext);
                    }
                    else
                    {
                        if (BuyerId != null)
                        {
                            var discount = line.GetDiscountForCompany(DbContext, BuyerId.Value);
                            if (discount != null)
                            {
                                line.DiscountPct = discount.Value;
                            }
                        }

                        line.Calculate();
                    }
                }

                EditObject.Calculate(GetOfferLines());
            });
        }
    }
}
