/*
 * Backs the form that creates, edits or deletes a credit note and its lines, as a non-shared MEF
 * part over GridModel. InitModel builds a new draft note or loads a stored one into
 * CreditNoteLineVM rows, then sets header values through the wrapper properties with Calculable
 * off, so loading does not recalculate. Wrapper setters write through to EditObject, keep reverse
 * charge and differential taxation exclusive, and switch between the draft number and a series
 * number as the status changes. Saving validates, claims a LockId row in Setup, syncs lines and
 * number in SaveChanges before the base save, releases the lock and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Data.NumberSeries;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.Converters;
using WellaVo.Infrastructure.MessageService;
using WellaVo.Resources.Localization;
using Omu.ValueInjecter;
using Telerik.Windows.Controls;
using Category = WellaVo.Data.Models.Category;
using Telerik.Windows.Controls.GridView;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Sales
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class CreditNoteFormViewModel : GridModel<CreditNote, CreditNoteLine, CreditNoteLineVM>
    {
        /// <summary>
        /// Id of the draft status, resolved once per instance; the status setter compares it with
        /// the status captured at load to decide whether to draw a series number or restore the
        /// draft number.
        /// </summary>
        private readonly Category creditNoteStatusDraft = CategoryEnums.GetCategory(CategoryTypeEnum.CreditNoteStatus, (int)CreditNoteStatusEnum.Draft);
        private decimal? amountPaid;
        private DateTime? paymentDueDate;
        private string creditNoteTitle;
        private string editObjectNo;
        private DateTime editObjectDate;
        private bool reverseCharge;
        private bool differentialTaxation;
        private int? sellerId;
        private CompanyFinance sellerFinanceInfo;
        /// <summary>
        /// Captured at the end of InitModel and never updated afterwards, so it always holds the
        /// status the note had when the form opened; both the status setter and SaveChanges depend
        /// on that.
        /// </summary>
        private int oldCreditNoteStatusId;
        /// <summary>
        /// Number the note had when the form opened, restored by the status setter when the status
        /// goes back to draft and passed to DocumentNumberLinks on save.
        /// </summary>
        private string oldCreditNoteNo;
        private int? creditNoteDeliveredBy;
        /// <summary>
        /// Must be set by the view before the up, down, delete or add commands run, because each of
        /// them dereferences it without a null check.
        /// </summary>
        private CreditNoteGridController gridController;
        private ObservableCollection<CreditNoteLineVM> creditNoteLines;
        private ObservableCollection<Category> creditNoteDeliveryMethods;
        private bool isSellerValid;

        /// <summary>
        /// Resolved once at construction and added to NotificationMessages by CheckForMandatoryData
        /// when no sellers exist.
        /// </summary>
        private readonly string sellersRequiredNotificationMessage =
            LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SellersRequiredNotificationMessage");

        public CreditNoteFormViewModel()
        {
        }

        public CreditNoteGridController CreditNoteGridControler
        {
            get
            {
                return gridController;
            }

            set
            {
                if (Equals(gridController, value))
                {
                    return;
                }

                gridController = value;
                RaisePropertyChanged(nameof(CreditNoteGridControler));
            }
        }

        public string CreditNoteTitle
        {
            get
            {
                return creditNoteTitle;
            }

            set
            {
                if (string.Equals(creditNoteTitle, value))
                {
                    return;
                }

                SetProperty(ref creditNoteTitle, value);
            }
        }

        public string EditObjectNo
        {
            get
            {
                return editObjectNo;
            }

            set
            {
                if (string.Equals(editObjectNo, value))
                {
                    return;
                }

                // The title is rebuilt before the entity changes, and SetTitle reads the field
                // just assigned, so the title already shows the new number.
                SetProperty(ref editObjectNo, value);
                SetTitle();
                EditObject.No = editObjectNo;
            }
        }

        public DateTime EditObjectDate
        {
            get
            {
                return editObjectDate;
            }

            set
            {
                if (EqualityComparer<DateTime>.Default.Equals(editObjectDate, value))
                {
                    return;
                }

                SetProperty(ref editObjectDate, value);
                // The entity date is updated first and the title rebuilt from the field, so date
                // and number stay in step with EditObject.
                EditObject.Date = editObjectDate;
                SetTitle();
            }
        }

        /// <summary>
        /// Read once, so the combo box finds the chosen method again when the form's bindings read
        /// the list anew.
        /// </summary>
        public ObservableCollection<Category> CreditNoteDeliveryMethod
        {
            get
            {
                // The first read fills the cache, and every later read returns that same instance.
                if (this.creditNoteDeliveryMethods == null)
                {
                    this.creditNoteDeliveryMethods = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.CreditDeliveryMethod);
                }

                return this.creditNoteDeliveryMethods;
            }
        }

        public ObservableCollection<CreditNoteLineVM> CreditNoteLine
        {
            get
            {
                return creditNoteLines;
            }

            set
            {
                if (Equals(creditNoteLines, value))
                {
                    return;
                }

                creditNoteLines = value;
                RaisePropertyChanged(nameof(CreditNoteLine));
            }
        }

        public ObservableCollection<Item> ItemList
        {
            get
            {
                // Each read queries the database again; the returned Local view is the context's
                // tracked Item set, so it is the same collection object on every read.
                DbContext.Item.Where(x => !x.IsSystem).Load();
                return DbContext.Item.Local;
            }
        }

        public ObservableCollection<VatRate> VatRateList
        {
            get
            {
                DbContext.VatRate.Load();
                return DbContext.VatRate.Local;
            }
        }

        public DateTime? PaymentDueDate
        {
            get
            {
                // The getter reads EditObject, while the private field only gives SetProperty
                // something to raise the change notification with.
                return EditObject.PaymentDueDate;
            }

            set
            {
                if (Nullable.Equals(EditObject.PaymentDueDate, value))
                {
                    return;
                }

                SetProperty(ref paymentDueDate, value);
                EditObject.PaymentDueDate = value;
            }
        }

        public decimal? AmountPaid
        {
            get
            {
                return EditObject.AmountPaid;
            }

            set
            {
                if (Nullable.Equals(EditObject.AmountPaid, value))
                {
                    return;
                }

                SetProperty(ref amountPaid, value);
                // A cleared value is stored as zero on the entity, so the getter returns 0 rather
                // than null afterwards.
                EditObject.AmountPaid = value.HasValue ? value.Value : decimal.Zero;
            }
        }

        public string AmountDue
        {
            get
            {
                // Example in an en-US culture: 12.5 formats as "$12.50", the symbol is removed to
                // give "12.50", and FormatCurrencyValue appends a space and the converter's text
                // for the note's CurrencyDetail.
                return FormatCurrencyValue(EditObject.AmountDue);
            }
        }

        public ObservableCollection<PaymentTerms> PaymentTermsList
        {
            get
            {
                DbContext.PaymentTerms.Load();
                return DbContext.PaymentTerms.Local;
            }
        }

        public bool DifferentialTaxation
        {
            get
            {
                return differentialTaxation;
            }

            set
            {
                if (differentialTaxation == value)
                {
                    return;
                }

                SetProperty(ref differentialTaxation, value);
                EditObject.DifferentialTaxation = value;

                // Calculable is false while InitModel loads the flags, so a stored value does not
                // trigger a recalculation before the lines exist.
                if (Calculable)
                {
                    EditObject.Calculate(GetCreditNoteLines());
                }

                // Differential taxation and reverse charge exclude each other. Setting this to
                // true while ReverseCharge is on clears ReverseCharge, whose setter recalculates
                // again; its own check then fails because its value is false, so the pair does not
                // recurse.
                if (ReverseCharge && (value == true))
                {
                    ReverseCharge = false;
                }
            }
        }

        public bool ReverseCharge
        {
            get
            {
                return reverseCharge;
            }

            set
            {
                if (reverseCharge == value)
                {
                    return;
                }

                SetProperty(ref reverseCharge, value);
                EditObject.ReverseCharge = reverseCharge;

                if (Calculable)
                {
                    EditObject.Calculate(GetCreditNoteLines());
                }

                // Mirror of the rule in DifferentialTaxation: switching reverse charge on clears
                // differential taxation, which recalculates once more and stops there.
                if (DifferentialTaxation && (value == true))
                {
                    DifferentialTaxation = false;
                }
            }
        }

        public ObservableCollection<MeasureUnit> MeasureUnitList
        {
            get
            {
                DbContext.MeasureUnit.Load();
                return DbContext.MeasureUnit.Local;
            }
        }

        public ObservableCollection<CareGiverDetail> SellerList
        {
            get
            {
                DbContext.CareGiverDetail.Load();
                return DbContext.CareGiverDetail.Local;
            }
        }

        public ObservableCollection<Category> PaymentMethodList
        {
            get
            {
                return CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.PaymentMethod);
            }
        }

        public ObservableCollection<Category> CreditNoteStatusList
        {
            get
            {
                var categoryEnums = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.CreditNoteStatus);

                // A printed note offers only the statuses whose No is 4 or 2. CreditNoteStatus
                // looks the current status up in this list with Single, so the current status must
                // be among the kept entries or that getter throws.
                if (IsPrinted)
                {
                    categoryEnums = new ObservableCollection<Category>(
                        categoryEnums.Where(i => i.No == 4 || i.No == 2));
                }

                return categoryEnums;
            }
        }

        public int CreditNoteStatusId
        { 
            get
            {
                return EditObject.CreditNoteStatusId;
            }

            set
            {
                // Compares against the entity's value through the getter, so assigning the current
                // status does nothing and raises no notification.
                if (CreditNoteStatusId == value)
                {
                    return;
                }

                EditObject.CreditNoteStatusId = value;

                // Moving off draft draws a number from the "CreditNote" series, and returning to
                // draft restores the number from load. Any other change keeps the current number.
                // The test uses the status from load, not the previous selection, so on a note
                // opened as draft each change between non-draft statuses draws a number again.
                if (oldCreditNoteStatusId == creditNoteStatusDraft.Id && EditObject.CreditNoteStatusId != creditNoteStatusDraft.Id)
                {
                    EditObject.No = NumberSeriesDatabaseHelper.GetNumberSeries(false, false, DbContext, "CreditNote", true);
                }
                else if (EditObject.CreditNoteStatusId == creditNoteStatusDraft.Id)
                {
                    // Set back to original No if back on draft
                    EditObject.No = oldCreditNoteNo;
                }

                // Pushing the number through EditObjectNo updates the title as well as the entity.
                EditObjectNo = EditObject.No;
                OnPropertyChanged(() => CreditNoteStatus);
                OnPropertyChanged(() => IsCanceledOnStatus);
                RaisePropertyChanged(nameof(CreditNoteStatusId));
            }
        }

        public string CreditNoteStatus
        {
            get
            {
                // The resource key is built from the status Name, for example
                // "WellaVo.Resources:Strings:" followed by that name; Single throws if the current
                // status is not in CreditNoteStatusList.
                return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:" + CreditNoteStatusList.Single(d => d.Id == EditObject.CreditNoteStatusId).Name);
            }
        }

        public bool IsSellerValid
        {
            get
            {
                return isSellerValid;
            }

            set
            {
                if (isSellerValid == value)
                {
                    return;
                }

                isSellerValid = value;
                RaisePropertyChanged(nameof(IsSellerValid));
            }
        }

        public int? SellerId
        {
            get
            {
                return sellerId;
            }

            set
            {
                if (Nullable.Equals(sellerId, value))
                {
                    return;
                }

                SetProperty(ref sellerId, value);
                // IsSellerValid follows only whether a value is present and does not check that
                // the seller exists.
                IsSellerValid = value.HasValue;
                if (!value.HasValue)
                {
                    EditObject.SellerId = 0;
                    EditObject.Seller = null;
                }
                else
                {
                    // This query goes to the database and takes the seller's open finance row, the
                    // one with no ThruDate. SingleOrDefault throws if more than one such row
                    // exists, and the VAT number is VatRegNo1 and VatRegNo2 joined with no
                    // separator.
                    var financeInfo = DbContext.CompanyFinance.SingleOrDefault(x => x.CompanyId == sellerId && x.ThruDate == null);
                    if (financeInfo != null)
                    {
                        EditObject.SellerVatNo = $"{financeInfo.VatRegNo1}{financeInfo.VatRegNo2}";
                    }
                    else
                    {
                        EditObject.SellerVatNo = null;
                    }

                    EditObject.SellerId = sellerId;
                    EditObject.Seller = DbContext.Company.Where(x => x.Id == value).ToList().FirstOrDefault();
                    // Loads the seller's contacts and all finance rows into the context, so the
                    // next lookup can use Local instead of another query.
                    DbContext.CompanyContact.Where(x => x.CompanyId == sellerId).Load();
                    DbContext.CompanyFinance.Where(x => x.CompanyId == sellerId).Load();
                    // sellerFinanceInfo is replaced on every seller change, so a seller without an
                    // open finance row leaves it null and IsSendTimeEnabled false.
                    this.sellerFinanceInfo = DbContext.CompanyFinance.Local.SingleOrDefault(x => x.CompanyId == sellerId && x.ThruDate == null);
                    if (this.sellerFinanceInfo != null)
                    {
                        // The delivery method is reset to the seller's default, which also
                        // overwrites a stored value during InitModel until InitModel restores it.
                        CreditNoteDeliveredBy = sellerFinanceInfo.CreditNoteDeliveryMethod;
                    }
                }
            }
        }

        public bool IsLocked
        {
            get
            {
                // True when the status is cancelled or printed.
                return IsCanceled || IsPrinted;
            }
        }

        public bool IsCanceled
        {
            get
            {
                return EditObject.CreditNoteStatusId == CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.CreditNoteStatus, (int)CreditNoteStatusEnum.Cancelled);
            }
        }

        /// <summary>
        /// Mirrors IsCanceled under a separate name that the status setter notifies explicitly.
        /// </summary>
        public bool IsCanceledOnStatus
        {
            get
            {
                return IsCanceled;
            }
        }

        public bool IsPrinted
        {
            get
            {
                return EditObject.CreditNoteStatusId == CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.CreditNoteStatus, (int)CreditNoteStatusEnum.Printed);
            }
        }

        public string NotesText
        {
            get
            {
                return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvoiceReverseChargeWarning");
            }
        }

        /// <summary>
        /// Follows the seller's default delivery method from the finance row, not the method chosen
        /// in CreditNoteDeliveredBy. It is false with no finance row, when that method id is not
        /// among the delivery methods, or when its Name is "Email" in any letter case; any other
        /// method enables the send time.
        /// </summary>
        public bool IsSendTimeEnabled
        {
            get
            {
                if (sellerFinanceInfo == null)
                {
                    return false;
                }

                var method = CreditNoteDeliveryMethod.SingleOrDefault(x => x.Id == sellerFinanceInfo.CreditNoteDeliveryMethod);
                if (method == null)
                {
                    return false;
                }
                
                return !method.Name.Equals("Email", StringComparison.OrdinalIgnoreCase);
            }
        }

        public int? CreditNoteDeliveredBy
        {
            get
            {
                return creditNoteDeliveredBy;
            }

            set
            {
                if (Nullable.Equals(creditNoteDeliveredBy, value))
                {
                    return;
                }

                SetProperty(ref creditNoteDeliveredBy, value);
                EditObject.CreditNoteDeliveredBy = creditNoteDeliveredBy;
                // IsSendTimeEnabled is notified here because a seller change reaches it through
                // this setter.
                OnPropertyChanged(() => IsSendTimeEnabled);
            }
        }

        public override void InitModel()
        {
            // Calculable stays false until the header values below are set, so their setters do
            // not call Calculate while the lines are still being built.
            Calculable = false;
            CreditNoteLine = new ObservableCollection<CreditNoteLineVM>();

            if (DataAction == DataAction.Create)
            {
                InitCreateAction();
            }
            else
            {
                // Single throws if no credit note has EditObjectId.
                EditObject = DbContext.CreditNote.Single(x => x.Id == EditObjectId);

                if (EditObject.SellerId != null)
                {
                    // Running the SellerId setter refreshes SellerVatNo from the seller's current
                    // finance row and overwrites the stored CreditNoteDeliveredBy, which the end
                    // of this method restores.
                    SellerId = EditObject.SellerId.Value;
                }

                // Lines are read in LineNo order, so a line's list index is LineNo - 1 as long as
                // the stored numbers run 1, 2, 3, and so on; the up and down commands rely on
                // that.
                var lines = new ObservableCollection<CreditNoteLine>(DbContext.CreditNoteLine.Where(x => x.CreditNoteId == EditObject.Id).OrderBy(x => x.LineNo));
                foreach (var item in lines)
                {
                    // Each row is filled with Calculatable off while InjectFrom copies the stored
                    // line, and switched on only afterwards.
                    var line = new CreditNoteLineVM(this.DbContext)
                    {
                        ItemList = this.ItemList,
                        Calculatable = false,
                    };

                    line.InjectFrom(item);
                    line.Calculatable = true;
                    CreditNoteLine.Add(line);
                }
            }

            // Date is set before No so that the title built in the EditObjectNo setter already
            // shows the right date.
            EditObjectDate = EditObject.Date;
            EditObjectNo = EditObject.No;
            // Assigned while Calculable is still false, so no recalculation runs; for a new note
            // both flags are false and the setters return at their equality checks.
            ReverseCharge = EditObject.ReverseCharge;
            DifferentialTaxation = EditObject.DifferentialTaxation;
            SelectedItem = null;
            Calculable = true;
            // Taken after create or load, so for a new note these hold the draft number and draft
            // status.
            oldCreditNoteNo = EditObject.No;
            oldCreditNoteStatusId = EditObject.CreditNoteStatusId;

            // Loads the buyer's contacts into the context; EditObject.Buyer must be set here, as
            // it is for a new note.
            DbContext.CompanyContact.Where(x => x.CompanyId == EditObject.Buyer.Id).Load();

            // sellerFinanceInfo is non-null only if the SellerId setter found an open finance row,
            // which is also the only case where that setter overwrote the delivery method.
            if (sellerFinanceInfo != null)
            {
                CreditNoteDeliveredBy = EditObject.CreditNoteDeliveredBy;
            }
        }

        public override void CheckForMandatoryData()
        {
            // Sellers are CareGiverDetail rows; with none in the database the form gets the
            // localized notification.
            if (!SellerList.Any())
            {
                NotificationMessages.Add(sellersRequiredNotificationMessage);
            }
        }

        public void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Builds a separate CreditNoteLine collection from the row view models through InjectFrom;
        /// Calculate, validation and save all work on this result rather than on the grid rows.
        /// </summary>
        public ObservableCollection<CreditNoteLine> GetCreditNoteLines()
        {
            ObservableCollection<CreditNoteLine> lines = new ObservableCollection<CreditNoteLine>();
            lines.InjectFrom(CreditNoteLine);
            return lines;
        }

        public override void SaveChanges()
        {
            // Empty name snapshots are filled before saving: the seller name from the
            // CareGiverDetail whose Id equals the note's SellerId, the buyer name from the Buyer
            // navigation.
            if (string.IsNullOrWhiteSpace(EditObject.SellerName))
            {
                var value = SellerList.FirstOrDefault(x => x.Id == EditObject.SellerId);
                EditObject.SellerName = value.Name;
            }

            if (string.IsNullOrWhiteSpace(EditObject.BuyerName))
            {
                EditObject.BuyerName = EditObject.Buyer.Name;
            }

            var lines = GetCreditNoteLines();

            // Stored lines are read again, so each edited row can be copied onto its tracked
            // entity by Id.
            var currentLines = new ObservableCollection<CreditNoteLine>(DbContext.CreditNoteLine.Where(x => x.CreditNoteId == EditObject.Id).OrderBy(x => x.LineNo));

            foreach (var line in lines)
            {
                // An Id of 0 marks a row not yet in the database, so it is added; any other Id
                // must match exactly one stored line or Single throws.
                if (line.Id == 0)
                {
                    DbContext.CreditNoteLine.Add(line);
                }
                else
                {
                    var currentLine = currentLines.Single(x => x.Id == line.Id);
                    currentLine.InjectFrom(line);

                }
            }

            if (DataAction != DataAction.Delete)
            {
                if (DataAction == DataAction.Create)
                {
                    // A new note is added to the context before number generation, which receives
                    // the status and number from load along with the DataAction.
                    DbContext.CreditNote.Add(EditObject);
                }

                var no = DocumentNumberLinks.GenerateNumberSeries(EditObject, DbContext, oldCreditNoteStatusId, oldCreditNoteNo, this.DataAction);
                // A null number sets HasError and returns before the base save, so nothing is
                // written and SaveCommandExecute keeps the window open.
                if (no == null)
                {
                    HasError = true;
                    return;
                }

                EditObjectNo = no;

                if (ApplicationSettings.HasDocuWareRights)
                {
                    var document = DbContext.CreditNote.Include(x => x.CreditNoteStatus).Include(x => x.CurrencyDetail).Include(x => x.PaymentMethod).FirstOrDefault(x => x.Id == EditObject.Id);
                    // Uploads only once: the user needs DocuWare rights and a connection, the note
                    // must now be printed after opening as draft, and it must not yet have a
                    // DocuWare document id.
                    if (DocuwareConnectionHelper.HasDocuware && IsPrinted && oldCreditNoteStatusId == EnumConstants.CreditNoteDraftStatus.Id && !EditObject.DocuwareDocumentId.HasValue)
                    {
                        UploadDocumentToDocuWare(null, EditObject.Id, document, DocuwareFieldsType.CreditNoteInvoiceDocument);
                    }
                }
            }
            else if (DataAction == DataAction.Delete)
            {
                DbContext.CreditNote.Remove(EditObject);
            }

            // Writes every change tracked by the context, including lines, the number and any
            // ServiceRendered changes made by the delete command.
            base.SaveChanges();
        }

        protected override void SaveCommandExecute()
        {
            // HasError is reset so that only failures from this run decide whether the window
            // closes.
            HasError = false;

            // Validation runs before the lock is taken, so an invalid form or an exception from it
            // leaves Setup untouched.
            if (!IsModelValid())
            {
                return;
            }

            Guid lockId = Guid.NewGuid();
            try
            {
                // The update only succeeds while the LockId value is null, so of several clients
                // saving at once only one writes its GUID; the count that follows checks whether
                // this run owns the lock.
                DbContext.Database.ExecuteSqlCommand("update Setup set value = @p0 where Name = 'LockId' and Value is null", lockId.ToString());
                var lockIdResult = DbContext.Database.SqlQuery<int>("select count(*) from Setup where name = 'LockId' and value = @p0", lockId.ToString()).FirstOrDefault();
                if (lockIdResult < 1)
                {
                    // The return inside try still runs the finally block, whose update matches
                    // nothing because another GUID holds the lock; the window stays open.
                    MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CreditNoteFailed"));
                    return;
                }

                // Calls the override of SaveChanges in this class, which ends with the base save.
                SaveChanges();
            }
            catch (Exception exception)
            {
                // Any failure while saving sets HasError, so the window stays open after the error
                // box.
                HasError = true;
                MessageService.ShowErrorBox(exception);
            }
            finally
            {
                // Clears the lock only when it still holds this run's GUID, so a lock held by
                // another client is never released here.
                DbContext.Database.ExecuteSqlCommand("update Setup set value = null where Name = 'LockId' and Value = @p0", lockId.ToString());
            }

            if (HasError)
            {
                return;
            }

            CallCloseWindow();
        }

        protected override void OnDownCommand()
        {
            // LineNo is 1-based and the list index is LineNo - 1, so with 3 lines a selected
            // LineNo of 3 gives 2 >= 2 and nothing moves.
            if (SelectedItem.LineNo - 1 >= this.CreditNoteLine.Count - 1)
            {
                // Current line is last in the list => exit
                return;
            }

            var currentSelectedItem = SelectedItem;
            // Example with 3 lines and LineNo 2: the line at index 2 is removed and reinserted at
            // index 1, so the selected line ends up at index 2.
            var itemCorrespondingToBelowLevel = CreditNoteLine[currentSelectedItem.LineNo];

            // Remove at one down level and Insert on the current level
            CreditNoteLine.RemoveAt(currentSelectedItem.LineNo);
            CreditNoteLine.Insert(currentSelectedItem.LineNo - 1, itemCorrespondingToBelowLevel);

            SelectedItem = currentSelectedItem; // Set the selected row back after the collection has been updated
            // Continuing the example, the moved line goes from 3 to 2 and the selected line from 2
            // to 3, matching their new indexes.
            CreditNoteLine[currentSelectedItem.LineNo - 1].LineNo--;
            currentSelectedItem.LineNo++;

            // The grid cursor is put on the first column of the row at the selected line's new
            // index.
            CreditNoteGridControler.Grid.CurrentCellInfo = new GridViewCellInfo(CreditNoteGridControler.Grid.Items[currentSelectedItem.LineNo - 1], CreditNoteGridControler.Grid.Columns[0]);
            CreditNoteGridControler.Grid.Focus();
        }

        protected override void OnUpCommand()
        {
            // Only available on other lines than the first
            if (SelectedItem.LineNo < 2)
            {
                return;
            }
            
            var currentSelectedItem = SelectedItem;
            // The line at index LineNo - 1 is the selected line itself: with LineNo 3 it is
            // removed from index 2 and reinserted at index 1, pushing the line above down to index
            // 2.
            var itemCorrespondingToUpLevel = CreditNoteLine[currentSelectedItem.LineNo - 1];
            
            // Remove at one up level and Insert on the current level
            CreditNoteLine.RemoveAt(currentSelectedItem.LineNo - 1);
            CreditNoteLine.Insert(currentSelectedItem.LineNo - 2, itemCorrespondingToUpLevel);

            SelectedItem = currentSelectedItem; // Set the selected row back after the collection has been updated
            // That pushed-down line now sits at index LineNo - 1 and goes from 2 to 3, while the
            // selected line goes from 3 to 2.
            CreditNoteLine[currentSelectedItem.LineNo - 1].LineNo++;
            currentSelectedItem.LineNo--;

            CreditNoteGridControler.Grid.CurrentCellInfo = new GridViewCellInfo(CreditNoteGridControler.Grid.Items[currentSelectedItem.LineNo - 1], CreditNoteGridControler.Grid.Columns[0]);
            CreditNoteGridControler.Grid.Focus();
        }

        protected override void OnDeleteCommand()
        {
            var addDefault = false;
            // Index of the deleted row, where focus returns after the delete.
            var addAt = SelectedItem.LineNo - 1;

            // Check if the service rendered id is set
            if (DataAction == DataAction.Update)
            {
                // When editing a stored note, a line linked to a ServiceRendered record has that
                // record's CreditNoteId cleared in the context, which the next save writes.
                int? renderedId = SelectedItem.ServiceRenderedId;

                // Update rendered lines to not be credited 
                if (renderedId.HasValue)
                {
                    // Remove the credit info from rendered service
                    DbContext.ServiceRendered.Find(renderedId.Value).CreditNoteId = null;
                }
            }

            CreditNoteGridControler.DeleteRow();
            // The grid is never left empty: removing the last row adds a blank first line tied to
            // this note, and focus then goes to column 1 instead of 0.
            if (CreditNoteLine.Count == 0)
            {
                var line = new CreditNoteLineVM(this.DbContext);
                line.CreditNote = this.EditObject;
                line.ItemList = this.ItemList;
                line.LineNo = 1;
                CreditNoteLine.Add(line);
                addDefault = true;
            }

            CreditNoteGridControler.FocusColumn(addAt, addDefault ? 1 : 0, addDefault);
        }

        protected override void OnAddCommand()
        {
            // No row is added while the grid reports an invalid row.
            if (CreditNoteGridControler.HasInvalidRow())
            {
                return;
            }

            // Holding Shift inserts the new row above the selected one; otherwise it goes below.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)
            {
                CreditNoteGridControler.InsertRow(true, false);
            }
            else
            {
                CreditNoteGridControler.InsertRow(false, false);
            }
        }

        protected override bool IsModelValid()
        {
            // Duplicate line numbers throw an ArgumentException here instead of returning false.
            CheckLineNumbers(CreditNoteLine);

            // Uses Entity Framework validation on the note, then on each line, stopping at the
            // first invalid line.
            var mainIsValid = DbContext.Entry(EditObject).GetValidationResult().IsValid;

            if (mainIsValid)
            {
                var lines = GetCreditNoteLines();
                foreach (var line in lines)
                {
                    mainIsValid = DbContext.Entry(line).GetValidationResult().IsValid;
                    if (!mainIsValid)
                    {
                        break;
                    }
                }
            }

            // Short-circuit: the minimum-sum check, and its alert, run only when every entity is
            // valid.
            return mainIsValid && CheckCreditNoteSum();
        }

        private void InitCreateAction()
        {
            // A new note starts as draft dated now, with the current company as buyer.
            var statusDraft = CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.CreditNoteStatus, (int)CreditNoteStatusEnum.Draft);
            var today = DateTime.Now;
            var buyer = DbContext.GetCurrentCompany();
            EditObject = new CreditNote
            {
                CreditNoteStatusId = statusDraft,
                Date = today,
                DateOfPayment = today,
                PaymentDueDate = today,
                Buyer = buyer,
                BuyerId = buyer.Id
            };

            CompanyFinance finInfo = null;
            try
            {
                // The buyer needs exactly one open finance row; more than one makes
                // SingleOrDefault throw, and both that error and a missing row surface as the same
                // localized exception, which stops the create.
                finInfo = DbContext.CompanyFinance.SingleOrDefault(x => x.CompanyId == EditObject.Buyer.Id && x.ThruDate == null);
            }
            catch (Exception inner)
            {
                throw new Exception(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MissingCompanyFinanceDataInvoice"), inner);
            }
            if (finInfo == null)
            {
                throw new Exception(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MissingCompanyFinanceDataInvoice"));
            }

            EditObject.BuyerVatNo = $"{finInfo.VatRegNo1}{finInfo.VatRegNo2}";
            EditObject.CurrencyDetail = DbContext.GetMasterCompanyCurrency();
            this.SellerId = null;

            // New notes take a number from the draft series; a number from the "CreditNote" series
            // is drawn only when the status leaves draft.
            EditObject.No = NumberSeriesDatabaseHelper.GetNumberSeries(false, false, DbContext, "CreditNoteDraftNo", true);

            // The form opens with one line numbered 1 with quantity 1, copied into a view model
            // with calculation on.
            var line = new CreditNoteLine { LineNo = 1, Quantity = 1, CreditNote = EditObject };

            var lineVM = new CreditNoteLineVM(this.DbContext);
            lineVM.InjectFrom(line);
            lineVM.ItemList = this.ItemList;
            lineVM.Calculatable = true;

            CreditNoteLine.Add(lineVM);
        }

        private void CheckLineNumbers(ObservableCollection<CreditNoteLineVM> lines)
        {
            var test = new List<int>();
            foreach (var item in lines)
            {
                // Example: line numbers 1, 2, 2 throw on the second 2; numbers may have gaps, only
                // repeats are rejected.
                if (test.Contains(item.LineNo))
                {
                    throw new ArgumentException(Strings.DuplicateLineNumber);
                }

                test.Add(item.LineNo);
            }
        }

        private void SetTitle()
        {
            // Gives the localized word for credit note, the number, a slash and the date in the
            // current culture's short date pattern.
            string formatString = "{0} {1} / {2:d}";
            CreditNoteTitle = string.Format(formatString, LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CreditNote"), EditObjectNo, EditObjectDate);
        }

        private string FormatCurrencyValue(decimal value)
        {
            // Formats with the current culture's currency pattern and removes its symbol, then
            // appends the currency text for the note's CurrencyDetail.
            string numberValue = string.Format(CultureInfo.CurrentCulture, "{0:C}", value).Replace(CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol, string.Empty);
            CurrencyConverter converter = new CurrencyConverter();
            numberValue = string.Format("{0} {1}", numberValue, converter.Convert(EditObject.CurrencyDetail, typeof(string), null, CultureInfo.CurrentCulture));
            return numberValue;
        }

        private bool CheckCreditNoteSum()
        {
            // If delete - do not validate
            if (this.DataAction == DataAction.Delete)
            {
                return true;
            }

            decimal minAmount;
            // The minimum is read from the Setup row as text and parsed with the current culture;
            // a missing row or unparsable text throws rather than failing validation.
            if (!decimal.TryParse(DbContext.Database.SqlQuery<string>("select value from Setup where name = 'MinimumAmount.CreditNote'").FirstOrDefault(), out minAmount))
            {
                throw new Exception("Invalid data in setup table 'MinimumAmount.CreditNote'.");
            }

            // Example: minimum 10 and total 8 shows the alert and returns false, so the save
            // stops; a total equal to the minimum passes.
            if (EditObject.TotalAmount < minAmount)
            {
                var buyerFinanceInfo = DbContext.CompanyFinance.SingleOrDefault(x => x.CompanyId == EditObject.BuyerId && x.ThruDate == null);
                string currency;
                // The buyer's currency code is shown as its symbol when one is known, otherwise as
                // the code itself.
                if (!CurrencyTools.TryGetCurrencySymbol(buyerFinanceInfo?.Currency.Code, out currency))
                {
                    currency = buyerFinanceInfo?.Currency.Code;
                }

                RadWindow.Alert(string.Format(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SumWarning"), minAmount.ToString(CultureInfo.CurrentCulture.NumberFormat), currency));
                return false;
            }

            return true;
        }
    }
}
