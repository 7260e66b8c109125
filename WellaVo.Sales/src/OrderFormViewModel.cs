/*
 * Drives an order entry form: it holds one Order as EditObject with an editable collection of
 * OrderLineVM rows, fills the form's lookup lists from the shared DbContext, and recalculates
 * prices when the buyer changes. InitModel builds EditObject and the rows in one of three ways: a
 * new draft, a draft made from an offer whose id arrives as the first parameter, or an existing
 * order read by EditObjectId. Saving runs through SaveChanges, which claims a lock row in the
 * Setup table, and then StoreOrder, which writes the lines, draws the final number and may upload
 * a printed order to the document archive. The move, add and delete commands keep each row's
 * LineNo equal to its index plus one and act through OrderGridControler.
 */
namespace WellaVo.Sales
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Data.Entity;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Input;

    using Data.NumberSeries;

    using WellaVo.Data;
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;
    using WellaVo.Infrastructure.Converters;
    using WellaVo.Resources.Localization;

    using Omu.ValueInjecter;

    using Telerik.Windows.Controls;
    using Category = WellaVo.Data.Models.Category;
    using Telerik.Windows.Controls.GridView;

    using WPFLocalizeExtension.Extensions;

    /// <summary>
    /// The order form view model.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class OrderFormViewModel : GridModel<Order, OrderLine, OrderLineVM>
    {
        /// <summary>
        /// Resolved once when the instance is built, so the text is in the UI language active at
        /// that moment; CheckForMandatoryData adds it when the buyer query returns no company.
        /// </summary>
        private string buyersRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:BuyersRequiredNotificationMessage");

        /// <summary>
        /// Resolved the same way, and added by CheckForMandatoryData when the payment-method
        /// category list is empty.
        /// </summary>
        private string paymentMethodsRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PaymentMethodsRequiredNotificationMessage");

        /// <summary>
        /// The order title.
        /// </summary>
        private string orderTitle;

        /// <summary>
        /// The edit object date.
        /// </summary>
        private DateTime editObjectDate;

        /// <summary>
        /// The buyer id.
        /// </summary>
        private int? buyerId;

        /// <summary>
        /// The buyer finance info.
        /// </summary>
        private CompanyFinance buyerFinanceInfo; 

        /// <summary>
        /// Record the original status id we loaded from database.
        /// </summary>
        private int oldOrderStatusId;
        /// <summary>
        /// The order grid controler.
        /// </summary>
        private OrderGridController orderGridControler;

        /// <summary>
        /// The order lines.
        /// </summary>
        private ObservableCollection<OrderLineVM> orderLines;

        /// <summary>
        /// The is buyer valid 
        /// </summary>
        private bool isBuyerValid;

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderFormViewModel"/> class.
        /// </summary>
        public OrderFormViewModel()
        {
        }

        /// <summary>
        /// Gets or sets the order grid controler.
        /// </summary>
        public OrderGridController OrderGridControler
        {
            get
            {
                return this.orderGridControler;
            }

            set
            {
                // The equality guard skips the notification when the same controller is assigned
                // again; the move, add and delete commands dereference this controller, so it must
                // be set before any of them runs.
                if (Equals(this.orderGridControler, value))
                {
                    return;
                }

                this.orderGridControler = value;
                this.RaisePropertyChanged("OrderGridControler");
            }
        }

        /// <summary>
        /// Gets or sets the order title.
        /// </summary>
        public string OrderTitle
        {
            get
            {
                return this.orderTitle;
            }

            set
            {
                // Ordinal comparison keeps an identical title from reaching SetProperty and
                // raising a needless change notification.
                if (string.Equals(this.orderTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.SetProperty(ref this.orderTitle, value, () => this.OrderTitle);
            }
        }

        /// <summary>
        /// Gets or sets the edit object date.
        /// </summary>
        public DateTime EditObjectDate
        {
            get
            {
                return this.editObjectDate;
            }

            set
            {
                if (EqualityComparer<DateTime>.Default.Equals(this.editObjectDate, value))
                {
                    return;
                }

                this.SetProperty(ref this.editObjectDate, value, () => this.EditObjectDate);

                // After the field is stored, the date is copied onto EditObject.Date and the title
                // is rebuilt, so the entity, the form field and the heading stay in step; SetTitle
                // also reads EditObject.No, so the number must be set before this setter runs, as
                // it is in InitModel.
                this.EditObject.Date = this.editObjectDate;
                this.SetTitle();
            }
        }

        /// <summary>
        /// Gets or sets the order lines.
        /// </summary>
        public ObservableCollection<OrderLineVM> OrderLines
        {
            get
            {
                return this.orderLines;
            }

            set
            {
                if (Equals(this.orderLines, value))
                {
                    return;
                }

                // InitModel assigns a fresh collection each time, and this notification lets the
                // grid rebind to it.
                this.orderLines = value;
                this.RaisePropertyChanged("OrderLines");
            }
        }

        /// <summary>
        /// Gets the item list.
        /// </summary>
        public ObservableCollection<Item> ItemList
        {
            get
            {
                // Each read runs a query for non-system items and returns the context's Local
                // collection, which is the same instance on every call and holds every Item entity
                // the context tracks; FillLines and InitCreateAction give this one instance to
                // each row.
                this.DbContext.Item.Where(x => x.IsSystem == false).Load();

                return this.DbContext.Item.Local;
            }
        }

        /// <summary>
        /// Gets the vat rate list.
        /// </summary>
        public ObservableCollection<VatRate> VatRateList
        {
            get
            {
                // Loads all VAT rates into the context on each read and returns the tracked Local
                // collection; the payment-terms and measure-unit lists below work the same way.
                this.DbContext.VatRate.Load();
                return this.DbContext.VatRate.Local;
            }
        }

        /// <summary>
        /// Gets the payment terms list.
        /// </summary>
        public ObservableCollection<PaymentTerms> PaymentTermsList
        {
            get
            {
                this.DbContext.PaymentTerms.Load();
                return this.DbContext.PaymentTerms.Local;
            }
        }

        /// <summary>
        /// Gets the measure unit list.
        /// </summary>
        public ObservableCollection<MeasureUnit> MeasureUnitList
        {
            get
            {
                this.DbContext.MeasureUnit.Load();
                return this.DbContext.MeasureUnit.Local;
            }
        }

        /// <summary>
        /// Gets the buyer list.
        /// </summary>
        public ObservableCollection<Company> BuyerList
        {
            get
            {
                // Builds a new collection from a database query on every read, so
                // CheckForMandatoryData and each binding refresh cost a round trip.
                return this.GetBuyerList();
            }
        }

        private ObservableCollection<Company> GetBuyerList()
        {
            List<Company> list = null;
            // The seller is excluded in both branches; outside Create, the second condition keeps
            // an order's buyer selectable even after that company has been made inactive, while a
            // new order would not offer it.
            if (this.DataAction == DataAction.Create)
            {
                //when creating a new object we want to show only the active companies
                list = this.DbContext.Company.Where(x => x.IsActive == true && x.Id != this.EditObject.SellerId).ToList();
            }
            else
            {
                //this is for existing order edit, that is not editable - but first we load the list items that are needed like buyer
                list = this.DbContext.Company.Where(x => (x.IsActive == true && x.Id != this.EditObject.SellerId) || x.Id == this.EditObject.BuyerId).ToList();
            }
                return new ObservableCollection<Company>(list);
        }

        /// <summary>
        /// Gets payment method list.
        /// </summary>
        public ObservableCollection<Category> PaymentMethodList
        {
            get
            {
                return CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.PaymentMethods);
            }
        }

        /// <summary>
        /// Gets the order status list.
        /// </summary>
        public ObservableCollection<Category> OrderStatusList
        {
            get
            {
                var statuses = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.OrderStatus);

                // A printed order is limited to two status items; OrderStatus looks the current
                // status up in this filtered list with Single, so the current status must be one
                // of the kept items. The list is rebuilt from CategoryEnums on every read.
                if (this.IsPrinted)
                {
                    statuses = new ObservableCollection<Category>(statuses.Where(i => i.No == 4 || i.No == 2));// printed or cancelled (Created[1], Printed[2], ApprovalRequested[3], Cancelled[4])
                }
                return statuses;
            }
        }

        /// <summary>
        /// Gets or sets the order status id.
        /// </summary>
        public int OrderStatusId
        {
            get
            {
                return this.EditObject.OrderStatusId;
            }

            set
            {
                if (this.OrderStatusId != value)
                {
                    // The status lives only on EditObject, so the setter raises notifications for
                    // the properties derived from it as well as for itself.
                    this.EditObject.OrderStatusId = value;
                    this.OnPropertyChanged(() => this.OrderStatus);
                    this.OnPropertyChanged(() => this.IsCanceledOnStatus);
                    this.RaisePropertyChanged("OrderStatusId");
                }
            }
        }

        /// <summary>
        /// Gets the order status.
        /// </summary>
        public string OrderStatus
        {
            get
            {
                // The resource key is the category's Name appended to the resource prefix; Single
                // throws if the current status id is missing from OrderStatusList.
                var key = "WellaVo.Resources:Strings:" + this.OrderStatusList.Single(d => d.Id == this.EditObject.OrderStatusId).Name;
                return LocExtension.GetLocalizedValue<string>(key);
            }
        }

        /// <summary>
        /// Gets or sets the buyer id.
        /// </summary>
        public int? BuyerId
        {
            get
            {
                return this.buyerId;
            }

            set
            {
                if (object.Equals(this.buyerId, value))
                {
                    return;
                }

                this.SetProperty(ref this.buyerId, value, () => this.BuyerId);
                // IsBuyerValid follows whether a buyer is chosen, before any other state changes.
                IsBuyerValid = value.HasValue;

                if (value == null)
                {
                    // Clearing the buyer stores 0 rather than null on the entity, drops the cached
                    // finance record and turns off bottom-up discounting; no recalculation is
                    // queued on this path.
                    this.EditObject.BuyerId = 0;
                    this.EditObject.Buyer = null;
                    this.buyerFinanceInfo = null;
                    this.EditObject.IsBottomUp = false;
                }
                else
                {
                    // Only the open finance record, the one with no ThruDate, counts;
                    // SingleOrDefault throws if the company has more than one. Its two VAT parts
                    // are joined, so "AB" and "123" give "AB123", and with no record the buyer VAT
                    // number is cleared.
                    CompanyFinance finance =
                        this.DbContext.CompanyFinance.SingleOrDefault(
                            x => x.CompanyId == this.buyerId && x.ThruDate == null);

                    if (finance != null)
                    {
                        this.EditObject.BuyerVatNo = finance.VatRegNo1 + finance.VatRegNo2;
                    }
                    else
                    {
                        this.EditObject.BuyerVatNo = null;
                    }

                    this.EditObject.BuyerId = buyerId;
                    if (finance == null)
                    {
                        this.EditObject.IsBottomUp = false;
                    }
                    else
                    {
                        // Bottom-up mode is on only when the buyer's discount type matches the
                        // bottom-up constant; with no finance record it stays off.
                        this.EditObject.IsBottomUp = finance.DiscountTypeId == EnumConstants.ButtomUpDiscountType.Id;
                    }

                    // All contact and finance rows of the buyer are loaded into the context, so
                    // later reads of the tracked entities during this edit find them.
                    this.DbContext.CompanyContact.Where(x => x.CompanyId == buyerId).Load();

                    this.DbContext.CompanyFinance.Where(x => x.CompanyId == buyerId).Load();

                    // The cached finance record is what CalculateLine and CaluclateOrder pass to
                    // each row's buyer-specific calculation; CaluclateOrder only queues work, so
                    // the recalculation runs after this setter returns.
                    this.buyerFinanceInfo = finance;

                    this.CaluclateOrder();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether is locked.
        /// </summary>
        public bool IsLocked => this.IsCanceled || this.IsPrinted;

        /// <summary>
        /// Compares the stored status id with the id CategoryEnums maps to the Cancelled status;
        /// IsPrinted does the same for Printed, and IsLocked is true when either holds.
        /// </summary>
        public bool IsCanceled => this.EditObject.OrderStatusId == CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.OrderStatus, (int)OrderStatusEnum.Cancelled);

        /// <summary>
        /// Mirrors IsCanceled under a second name, which is the name the OrderStatusId setter
        /// raises a notification for.
        /// </summary>
        public bool IsCanceledOnStatus => this.IsCanceled;

        /// <summary>
        /// Gets a value indicating whether is printed.
        /// </summary>
        public bool IsPrinted => this.EditObject.OrderStatusId == CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.OrderStatus, (int)OrderStatusEnum.Printed);

        /// <summary>
        /// Gets the notes text.
        /// </summary>
        public string NotesText => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:OrderReverseChargeWarning");

        /// <summary>
        /// Orders are not paid, so they send no payment reminder; the form raises this after each
        /// row edit as the invoice form does.
        /// </summary>
        public bool IsReminderEnabled => false;

        /// <summary>
        /// Gets the is buyer valid.
        /// </summary>
        public bool IsBuyerValid
        {
            get
            {
                return this.isBuyerValid;
            }

            set
            {
                if (this.isBuyerValid == value)
                {
                    return;
                }

                this.isBuyerValid = value;
                this.RaisePropertyChanged("IsBuyerValid");
            }
        }

        /// <summary>
        /// The init model.
        /// </summary>
        public override void InitModel()
        {
            // Calculable stays false while EditObject and the rows are assembled and is set true
            // only near the end of InitModel.
            this.Calculable = false;
            this.OrderLines = new ObservableCollection<OrderLineVM>();
            if (this.DataAction == DataAction.Create)
            {
                var statusId = CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.OrderStatus, (int)OrderStatusEnum.Draft);

                this.EditObject = new Order
                                      {
                                          Date = DateTime.Now,
                                          OrderStatusId = statusId
                                      };

                // A first parameter of type int is taken as an offer id; OfferToOrder fills the
                // new order and a set of OrderLine entities from that offer, and those entities
                // become rows.
                var argLen = Parameters?.Length ?? 0;
                if (argLen > 0 && Parameters[0] is int)
                {
                    var olines = new ObservableCollection<OrderLine>();
                    int id = (int)Parameters[0];
                    GenerateDocuments.OfferToOrder(this.EditObject, olines, this.DbContext, id);
                    this.FillLines(olines);

                    // BuyerId.Value throws if the offer left the order without a buyer. Setting
                    // the property fetches the buyer's finance data and queues a recalculation of
                    // the rows.
                    this.BuyerId = this.EditObject.BuyerId.Value; // need to ensure right currency
                    
                    // The number shown now comes from a call with both flags false; StoreOrder
                    // calls again with both flags true and overwrites it just before the insert.
                    this.EditObject.No = NumberSeriesDatabaseHelper.GetNumberSeries(false, false, this.DbContext, "OrderNo");
                }
                else
                {
                    this.InitCreateAction();
                }
            }
            else
            {
                // Single throws if no order has EditObjectId. The stored buyer is then required,
                // and because the buyer field starts null on a new instance, the BuyerId setter
                // always runs its full path here.
                this.EditObject = this.DbContext.Order.Single(x => x.Id == this.EditObjectId);

                this.BuyerId = this.EditObject.BuyerId.Value; // need to ensure right currency

                // Reading in LineNo order matters: the move commands treat LineNo minus one as the
                // row's index in OrderLines.
                var lines = new ObservableCollection<OrderLine>(
                        this.DbContext.OrderLine.Where(x => x.OrderId == this.EditObject.Id).OrderBy(x => x.LineNo));

                this.FillLines(lines);
            }

            // Assigning the date runs its setter, which writes the same date back to the entity
            // and builds the title now that No is known.
            this.EditObjectDate = this.EditObject.Date;
            this.SelectedItem = null;
            // Calculation is switched on only after the rows exist. The status at load time is
            // then kept in oldOrderStatusId for StoreOrder's draft check, and the seller's
            // contacts are loaded, which needs EditObject.Seller to be set on every path,
            // including the offer path.
            this.Calculable = true;
            //load history about original order status, in case we want to update DCUwareDocument
            this.oldOrderStatusId = this.EditObject.OrderStatusId;

            //Finally load this sellers information
            this.DbContext.CompanyContact.Where(x => x.CompanyId == this.EditObject.Seller.Id).Load();
        }

        public override void CheckForMandatoryData()
        {
            // Each check adds a message instead of throwing; BuyerList runs its query here.
            if (!this.BuyerList.Any())
            {
                NotificationMessages.Add(this.buyersRequiredNotificationMessage);
            }

            if (!this.PaymentMethodList.Any())
            {
                NotificationMessages.Add(this.paymentMethodsRequiredNotificationMessage);
            }
        }

        /// <summary>
        /// Each OrderLine is copied into a new OrderLineVM by property injection; Calculatable is
        /// off during the copy and turned on only afterwards, and every row shares the one ItemList
        /// collection.
        /// </summary>
        private void FillLines(ObservableCollection<OrderLine> orderLines)
        {
            foreach (OrderLine line in orderLines)
            {
                var newLine = new OrderLineVM(this.DbContext) { Calculatable = false };
                newLine.ItemList = this.ItemList;
                newLine.InjectFrom(line);
                newLine.Calculatable = true;
                this.OrderLines.Add(newLine);
            }
        }

        public void RaisePropertyChanged(string propertyName)
        {
            // A public wrapper, so code outside this class can raise a change notification by
            // name.
            this.OnPropertyChanged(propertyName);
        }

        public ObservableCollection<OrderLine> GetOrderLines()
        {
            // Fills a new OrderLine collection from the row view models with InjectFrom;
            // StoreOrder, IsModelValid and the order total in CaluclateOrder all read lines from
            // this result rather than from OrderLines.
            var result = new ObservableCollection<OrderLine>();
            result.InjectFrom(this.OrderLines);
            return result;
        }

        public override void SaveChanges()
        {
            // HasError is cleared first so that a failure from an earlier save does not carry
            // over.
            this.HasError = false;

            Guid myLockId = Guid.NewGuid();
            try
            {
                // The lock is a single Setup row named LockId: the update claims it with a fresh
                // GUID only while its value is null, and the count then shows whether this save
                // won. If another save holds the lock, the count stays at 0, so this save sets
                // HasError and alerts instead of storing. A Setup row named LockId with a null
                // value must exist, or every save fails this way.
                this.DbContext.Database.ExecuteSqlCommand(
                    "update Setup set value = @p0 where Name = 'LockId' and Value is null", myLockId.ToString());
                if (
                    this.DbContext.Database.SqlQuery<int>(
                        "select count(*) from Setup where name = 'LockId' and value = @p0", myLockId.ToString())
                        .FirstOrDefault() < 1)
                {
                    this.HasError = true;
                    RadWindow.Alert(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:OrderFailed"));
                }
                else
                {
                    this.StoreOrder();
                }
            }
            finally
            {
                // The release matches on this save's GUID, so a lock held by another save is left
                // alone even when this one failed to claim it; being in finally, the release also
                // runs after an exception in StoreOrder.
                this.DbContext.Database.ExecuteSqlCommand(
                    "update Setup set value = null where Name = 'LockId' and Value = @p0", myLockId.ToString());
            }
        }

        public void StoreOrder()
        {
            // Sync order company values
            if (string.IsNullOrWhiteSpace(this.EditObject.SellerName))
            {
                // Seller and buyer names are copied onto the order only when blank; the buyer
                // navigation can be null because the BuyerId setter sets only the id, so in that
                // case the company is read by id.
                this.EditObject.SellerName = this.EditObject.Seller.Name;
            }

            if (string.IsNullOrWhiteSpace(this.EditObject.BuyerName))
            {
                this.EditObject.BuyerName = (this.EditObject.Buyer ?? this.DbContext.Company.Single(x => x.Id == this.EditObject.BuyerId)).Name;
            }

            // Create a list of OrderLine from the OrderLines
            var visibleOrderLines = this.GetOrderLines();

            // The stored lines of this order are loaded so that edited rows can be copied onto the
            // tracked entities.
            var originalLines = new ObservableCollection<OrderLine>(
                this.DbContext.OrderLine.Where(x => x.OrderId == this.EditObject.Id).OrderBy(x => x.LineNo));

            foreach (OrderLine line in visibleOrderLines)
            {
                // Id 0 marks a row that was never saved, and such a row is added to the context;
                // any other row is copied onto its stored counterpart, and Single throws if that
                // id is not among this order's stored lines.
                if (line.Id == 0)
                {
                    this.DbContext.OrderLine.Add(line);
                }
                else
                {
                    originalLines.Single(x => x.Id == line.Id).InjectFrom(line);
                }
            }

            if (this.DataAction != DataAction.Delete)
            {
                // For a new order, the final number is drawn and the order is added only after its
                // lines are attached; base.SaveChanges then writes everything, and the HasError
                // check after it stops the archive step.
                if (this.DataAction == DataAction.Create)
                {
                    this.EditObject.No = NumberSeriesDatabaseHelper.GetNumberSeries(true, true, this.DbContext, "OrderNo");
                    this.DbContext.Order.Add(this.EditObject);
                }

                base.SaveChanges();

                if (this.HasError)
                {
                    return;
                }

                // The archive upload runs only when the rights setting is on, an archive
                // connection is present, the order is now printed, its status at load time was
                // draft, and it has no archive document id yet; the order is read again with the
                // related entities the archive fields need.
                if (ApplicationSettings.HasDocuWareRights)
                {
                    IDocuWareDocument order = this.DbContext.Order.Include(x => x.OrderStatus).Include(x => x.CreatedBy)
                        .Include(x => x.CurrencyDetail).Include(x => x.PaymentMethod)
                        .FirstOrDefault(x => x.Id == this.EditObject.Id);

                    if (DocuwareConnectionHelper.HasDocuware && this.IsPrinted
                        && this.oldOrderStatusId == EnumConstants.OrderDraftStatus.Id)
                    {
                        if (this.EditObject.DocuwareDocumentId == null)
                        {
                            //if this is a new order - only upload to docuware when printed - we don't want a mess in docuware
                            this.UploadDocumentToDocuWare(null, this.EditObject.Id, order, DocuwareFieldsType.Order);
                        }
                    }
                }
            }
            else if (this.DataAction == DataAction.Delete)
            {
                // Deletion removes the order entity and saves; on this path too, the line loop
                // above has already run.
                this.DbContext.Order.Remove(this.EditObject);
                base.SaveChanges();
            }
        }

        /// <summary>
        /// The calculate line.
        /// </summary>
        /// <param name="line">
        /// The line.
        /// </param>
        public void CalculateLine(OrderLineVM line)
        {
            // We are probably working in SELL mode
            if (this.EditObject.BuyerId != null && this.EditObject.BuyerId > 0)
            {
                // When the order has a positive buyer id, the row runs its buyer-specific
                // calculation with the cached finance record; otherwise, if the BuyerId property
                // still holds a value, that company's discount is applied before the plain
                // Calculate. CaluclateOrder makes the same choice for every row.
                line.Calculate(this.EditObject.BuyerId.Value, this.buyerFinanceInfo, this.DbContext);
            }
            else
            {
                if (this.BuyerId != null)
                {
                    decimal? discount = line.GetDiscountForCompany(this.DbContext, this.BuyerId.Value);

                    if (discount != null)
                    {
                        line.DiscountPct = discount.Value;
                    }
                }

                // We are probably working in Set discount percent, but might as well calculate
                line.Calculate();
            }
        }

        /// <summary>
        /// The on down command.
        /// </summary>
        protected override void OnDownCommand()
        {
            // LineNo is one-based and equals index plus one, so this returns when the selected row
            // is last. Example with three rows and row 2 selected: the row at index 2 is removed
            // and reinserted at index 1 and becomes LineNo 2, the selected row becomes LineNo 3,
            // and the grid's current cell moves to Items[2], first column.
            if (this.SelectedItem.LineNo - 1 >= this.OrderLines.Count - 1)
            {
                return;
            }

            var line1 = this.SelectedItem;
            var line2 = this.OrderLines[line1.LineNo];
            this.OrderLines.RemoveAt(line1.LineNo);
            this.OrderLines.Insert(line1.LineNo - 1, line2);
            // The selection is set again after the rows around it were removed and reinserted.
            this.SelectedItem = line1;
            this.OrderLines[line1.LineNo - 1].LineNo--;
            line1.LineNo++;
            this.OrderGridControler.Grid.CurrentCellInfo = new GridViewCellInfo(this.OrderGridControler.Grid.Items[line1.LineNo - 1], this.OrderGridControler.Grid.Columns[0]);
            this.OrderGridControler.Grid.Focus();
        }

        /// <summary>
        /// The on up command.
        /// </summary>
        protected override void OnUpCommand()
        {
            // A row with LineNo below 2 is first and cannot move up. Here OrderLines[LineNo - 1]
            // is the selected row itself: with row 3 of three selected, it is removed from index 2
            // and reinserted at index 1, the row now at index 2 is renumbered from 2 to 3, and the
            // selected row from 3 to 2.
            if (this.SelectedItem.LineNo < 2)
            {
                return;
            }
            var line1 = this.SelectedItem;
            var line2 = this.OrderLines[line1.LineNo - 1];
            this.OrderLines.RemoveAt(line1.LineNo - 1);
            this.OrderLines.Insert(line1.LineNo - 2, line2);
            this.SelectedItem = line1;
            this.OrderLines[line1.LineNo - 1].LineNo++;
            line1.LineNo--;
            this.OrderGridControler.Grid.CurrentCellInfo = new GridViewCellInfo(this.OrderGridControler.Grid.Items[line1.LineNo - 1], this.OrderGridControler.Grid.Columns[0]);
            this.OrderGridControler.Grid.Focus();
        }
        
        /// <summary>
        /// The on delete command.
        /// </summary>
        protected override void OnDeleteCommand()
        {
            bool needCreation = false;

            // The zero-based index of the row is taken before DeleteRow, so that focus can return
            // to that position afterwards.
            var lastLineIndex = this.SelectedItem.LineNo - 1;

            this.OrderGridControler.DeleteRow();

            // The grid is never left empty: a blank row 1 tied to the order is added, and
            // FocusColumn then gets column 1 with the creation flag true instead of column 0 with
            // false.
            if (this.OrderLines.Count == 0)
            {
                this.OrderLines.Add(
                    new OrderLineVM(this.DbContext) { Order = this.EditObject, ItemList = this.ItemList, LineNo = 1 });
                needCreation = true;
            }

            this.OrderGridControler.FocusColumn(lastLineIndex, needCreation ? 1 : 0, needCreation);
        }

        /// <summary>
        /// The on add command.
        /// </summary>
        protected override void OnAddCommand()
        {
            // Nothing is inserted while the grid reports an invalid row; holding Shift passes true
            // as InsertRow's first argument.
            if (this.OrderGridControler.HasInvalidRow())
            {
                return;
            }

            if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)
            {
                this.OrderGridControler.InsertRow(true, false);
            }
            else
            {
                this.OrderGridControler.InsertRow(false, false);
            }
        }

        /// <summary>
        /// Check if the data is valid.
        /// </summary>
        /// <returns>
        /// Returns true if no serious validation errors.
        /// </returns>
        protected override bool IsModelValid()
        {
            // Duplicate line numbers throw an ArgumentException from here instead of making the
            // result false. The order entity is validated next and, only if it passes, each
            // converted line in turn, stopping at the first invalid one.
            this.CheckLineNumbers(this.OrderLines);

            bool isValid = this.DbContext.Entry(this.EditObject).GetValidationResult().IsValid;

            if (isValid)
            {
                foreach (OrderLine line in this.GetOrderLines())
                {
                    isValid = this.DbContext.Entry(line).GetValidationResult().IsValid;

                    if (!isValid)
                    {
                        break;
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// The init create action.
        /// </summary>
        private void InitCreateAction()
        {
            // Starts a draft dated now and stamps the current company as seller and the current
            // employee as creator; CreatedById stays null when no employee is returned.
            var statusId = CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.OrderStatus, (int)OrderStatusEnum.Draft);

            this.EditObject = new Order { OrderStatusId = statusId, Date = DateTime.Now };

            this.EditObject.Seller = this.DbContext.GetCurrentCompany();

            CompanyFinance companyFinance = null;

            this.EditObject.Seller.Id = this.EditObject.Seller.Id;
            this.EditObject.CreatedBy = this.DbContext.GetCurrentEmployee();
            this.EditObject.CreatedById = this.EditObject.CreatedBy?.Id;

            try
            {
                // Any failure while reading the seller's open finance record, such as more than
                // one open record, is rethrown as the localized missing-data error, and the same
                // error is thrown when there is no record, so a new order cannot start without
                // one.
                companyFinance =
                    this.DbContext.CompanyFinance.SingleOrDefault(
                        x => x.CompanyId == this.EditObject.Seller.Id && x.ThruDate == null);
            }
            catch (Exception ex)
            {
                throw new Exception(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MissingCompanyFinanceDataOrder"), ex);
            }

            if (companyFinance == null)
            {
                throw new Exception(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MissingCompanyFinanceDataOrder"));
            }

            // The seller's VAT parts are joined as for the buyer, and the currency is the master
            // company's.
            this.EditObject.SellerVatNo = companyFinance.VatRegNo1 + companyFinance.VatRegNo2;
            this.EditObject.CurrencyDetail = this.DbContext.GetMasterCompanyCurrency();

            this.BuyerId = null; // need to ensure right currency
            // This number is only shown; StoreOrder draws the final one when the order is
            // inserted.
            this.EditObject.No = NumberSeriesDatabaseHelper.GetNumberSeries(false, false, this.DbContext, "OrderNo");

            // A new order starts with one row, LineNo 1 and quantity 1, linked to the order.
            var orderLine = new OrderLine { LineNo = 1, Quantity = 1, Order = this.EditObject };

            var line = new OrderLineVM(this.DbContext);
            line.InjectFrom(orderLine);
            line.ItemList = this.ItemList;
            line.Calculatable = true;

            this.OrderLines.Add(line);
        }

        /// <summary>
        /// Check line number errors.
        /// </summary>
        /// <param name="lines">
        /// The lines.
        /// </param>
        /// <exception cref="ArgumentException">
        /// </exception>
        private void CheckLineNumbers(ObservableCollection<OrderLineVM> lines)
        {
            var lineNumbers = new List<int>();

            // Example: rows numbered 1, 2, 2 throw on the third row, while gaps such as 1, 3 pass.
            foreach (OrderLineVM line in lines)
            {
                if (lineNumbers.Contains(line.LineNo))
                {
                    throw new ArgumentException(Strings.DuplicateLineNumber);
                }

                lineNumbers.Add(line.LineNo);
            }
        }

        /// <summary>
        /// The set title.
        /// </summary>
        private void SetTitle()
        {
            // Combines the localized word for an order, the order number and the date in the
            // current culture's short date pattern "d".
            string title = "{0} {1} / {2:d}";
            this.OrderTitle = string.Format(title, LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Order"), this.EditObject.No, this.EditObjectDate);
        }

        private string FormatCurrencyValue(decimal value)
        {
            // Formats the value with the culture's currency pattern, removes the culture's own
            // symbol, then appends the text CurrencyConverter gives for the order's
            // CurrencyDetail, so the amount keeps local grouping and decimals but names the
            // order's currency.
            string result = string.Format(CultureInfo.CurrentCulture, "{0:C}", value).Replace(CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol, string.Empty);
            var showCurrency = new CurrencyConverter();
            result = $"{result} {showCurrency.Convert(this.EditObject.CurrencyDetail, typeof(string), null, CultureInfo.CurrentCulture)}";
            return result;
        }

        private void CaluclateOrder()
        {
            // So, we're calculating each LINE (thus court we call each line's Calculate explicitly)
            // then AFTER that we re-calculate the Order itself.
            Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    // The work is queued with InvokeAsync and runs later on the UI dispatcher, so
                    // when InitModel sets the buyer on the UI thread before filling the rows, the
                    // queued work still sees those rows; the order total is computed from
                    // GetOrderLines only after every row has been recalculated.
                    foreach (OrderLineVM line in this.OrderLines)
                    {
                        // We are probably working in SELL mode
                        if (this.EditObject.BuyerId != null && this.EditObject.BuyerId > 0)
                        {
                            line.Calculate(
                                this.EditObject.BuyerId.Value,
                                this.buyerFinanceInfo,
                                this.DbContext);
                        }
                        else
                        {
                            if (this.BuyerId != null)
                            {
                                decimal? discount = line.GetDiscountForCompany(this.DbContext, this.BuyerId.Value);

                                if (discount != null)
                                {
                                    line.DiscountPct = discount.Value;
                                }
                            }

                            // We are probably working in Set discount percent, but might as well calculate
                            line.Calculate();
                        }
                    }

                    // EditObject is same as 'Order'. It's not the synonymous to 'Edit mode' nor 'Form mode'
                    this.EditObject.Calculate(this.GetOrderLines());
                });
        }
    }
}
