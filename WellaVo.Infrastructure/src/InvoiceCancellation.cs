using WellaVo.Data;
using WellaVo.Data.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Transactions;
using System.Windows;
using DocuWare.Platform.ServerClient;
using WellaVo.Infrastructure.MessageService;
using Telerik.Windows.Documents.Spreadsheet.Model;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    public static class InvoiceCancellation
    {
        public static bool CancelInvoice(int invoiceId, string cancelBy, string reasonToCancel, WellaVoDbContext dbContext)
        {
            var LockId = Guid.NewGuid();
            var invoiceStatusNoReceivable = CategoryEnums.GetCategory(CategoryTypeEnum.InvoiceStatus, (int)CategoryEnums.SysInvoiceStatus.NoReceivable);
            var invoiceStatusSent = CategoryEnums.GetCategory(CategoryTypeEnum.InvoiceStatus, (int)CategoryEnums.SysInvoiceStatus.Sent);
            var invoice = dbContext.Invoice.FirstOrDefault(x => x.Id == invoiceId);

            dbContext.Database.ExecuteSqlCommand("update Setup set value = '" + LockId.ToString() + "' where Name = 'LockId' and Value is null");

            if (dbContext.Database.SqlQuery<int>("select count(*) from Setup where name = 'LockId' and value = '" + LockId.ToString() + "'").FirstOrDefault() < 1)
                return false;

            int receiptId = -1;
            Tuple<int, Invoice> invReceipt = null;
            CreditNote creditNote = null;
            
            try
            {
                using (TransactionScope ts = new TransactionScope())
                {
                    if (cancelBy != null)
                        switch (cancelBy)
                        {
                            case "Invoice":
                                invReceipt = CancelViaInvoice(invoiceId, reasonToCancel, dbContext);
                                receiptId = invReceipt.Item1;
                                break;
                            case "Credit Note":
                                creditNote = CancelViaCreditNote(invoiceId, reasonToCancel, dbContext);
                                break;
                        }

                    dbContext.SaveChanges();

                    ts.Complete();
                }

                if (invReceipt != null && invReceipt.Item2 != null)
                    UploadInvoiceToDocuware(invReceipt.Item2.Id, true, dbContext);
                else if (creditNote != null)
                    UploadCreditNoteToDocuware(creditNote.Id, dbContext);
                dbContext.SaveChanges();
            }
            catch (Exception exception)
            {
                MessageService.MessageService.ShowErrorBox(exception);
                return false;
            }
            finally
            {
                dbContext.Database.ExecuteSqlCommand("update Setup set value = null where Name = 'LockId' and Value = '" + LockId.ToString() + "'");
            }

            if (string.Compare(cancelBy, "Invoice", true) == 0 & receiptId > 0)
                WebApiClient.Instance.SignReceipt(receiptId);

            return true;
        }

        public static bool CancelInvoice(int invoiceId, string cancelBy, string reasonToCancel)
        {
            if (invoiceId < 1 || string.IsNullOrWhiteSpace(cancelBy))
                return false;

            bool result = true;

            using (var dbContext = new WellaVoDbContext())
                result = CancelInvoice(invoiceId, cancelBy, reasonToCancel, dbContext);

            return result;
        }

        private static Tuple<int, Invoice> CancelViaInvoice(int invoiceId, string reasonToCancel, WellaVoDbContext dbContext)
        {
            var invstatus_sent = CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.InvoiceStatus, (int)CategoryEnums.SysInvoiceStatus.Sent);
            var invstatus_noreceivable = CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.InvoiceStatus, (int)CategoryEnums.SysInvoiceStatus.NoReceivable);
            var paymentMethodCash = CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.PaymentMethod, (int)CategoryEnums.SysPaymentMethod.Cash);

            dbContext.Invoice.Where(x => x.Id == invoiceId).Load();
            var originalInvoice = dbContext.Invoice.Local.SingleOrDefault(x => x.Id == invoiceId);

            var newInv = new Invoice()
            {
                Notes = reasonToCancel,
            };

            CopyInvoice(newInv, originalInvoice, reasonToCancel, dbContext);
            dbContext.Invoice.Add(newInv);

            int receiptId = -1;

            if (newInv.PaymentMethodId == EnumConstants.CashPaymentMethod.Id || newInv.PaymentMethodId == EnumConstants.CreditCardPaymentMethod.Id)
                if (newInv.InvoiceStatusId == invstatus_sent || newInv.InvoiceStatusId == invstatus_noreceivable)
                {
                    receiptId = newInv.CreateReceipt(dbContext, false);
                }
            return new Tuple<int, Invoice>(receiptId, newInv);
        }

        private static void UploadInvoiceToDocuware(int invoiceId, bool uploadReceipt, WellaVoDbContext dbContext)
        {
            if (!ApplicationSettings.HasDocuWareRights)
                return;

            int? receiptId = null;

            var invoice = dbContext.Invoice.Include(x => x.InvoiceStatus)
                .Include(x => x.CurrencyDetail)
                .Include(x => x.CreatedBy)
                .Include(x => x.PaymentMethod).Where(x => x.Id == invoiceId).FirstOrDefault();

            bool hasPaidStatus = (invoice.AmountDue == 0
                && (invoice.PaymentMethodId == EnumConstants.CashPaymentMethod.Id || invoice.PaymentMethodId == EnumConstants.CreditCardPaymentMethod.Id));

            if (InvoiceExtensions.HasSignReceipt)
                if (invoice.PaymentMethodId == EnumConstants.CashPaymentMethod.Id || invoice.PaymentMethodId == EnumConstants.CreditCardPaymentMethod.Id)
                {
                    receiptId = dbContext.CashDeskReceipt.Where(x => x.InvoiceId == invoice.Id).FirstOrDefault().Id;
                }

            var invoiceUploadId = uploadReceipt ? receiptId : null;
            UploadDocumentToDocuWare(invoiceUploadId, invoice.Id, invoice, DocuwareFieldsType.Invoice, hasPaidStatus, dbContext);
        }

        private static void UploadCreditNoteToDocuware(int id, WellaVoDbContext dbContext)
        {
            if (!ApplicationSettings.HasDocuWareRights)
                return;

            var creditNote = dbContext.CreditNote.Include(x => x.CreditNoteStatus)
                .Include(x => x.CurrencyDetail)
                .Include(x => x.PaymentMethod).Where(x => x.Id == id).FirstOrDefault();

            UploadDocumentToDocuWare(null, creditNote.Id, creditNote, DocuwareFieldsType.CreditNote, false, dbContext);
        }

        private static void UploadDocumentToDocuWare(int? receiptId, int documentId, IDocuWareDocument document,
            DocuwareFieldsType doucumentType, bool hasPaidStatus, WellaVoDbContext dbContext)
        {
            var documentCategory = CategoryEnums.GetCategory(CategoryTypeEnum.DocuWareDocumentType, (int)doucumentType);
            if (!DocuwareConnectionHelper.HasPermissionOnUploadDocumentFileCabinetOrDialog(doucumentType, ValteMexSettings.DocuwareOrganisationName, dbContext))
                return;

            string windowTitle = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:UploadDocumentWindowTitle");

            ProgressDialog.Execute(Application.Current.MainWindow, windowTitle, () => 
            {
                    try
                    {
                        var currLang = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture.Name;
                        DocuWareImportFile.ImportDocumentWithReceiptToDocuWare(receiptId, document, documentId, documentCategory, dbContext,
                            ValteMexSettings.DocuwareOrganisationName, hasPaidStatus, currLang);
                    }
                    catch (Exception ex)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            MessageService.MessageService.ShowErrorBox(ex);
                        });
                    }
                
            }, "ValteMex");
        }

        private static CreditNote CancelViaCreditNote(int invoiceId, string reasonToCancel, WellaVoDbContext dbContext)
        {
            dbContext.Invoice.Where(x => x.Id == invoiceId).Load();
            var oldInvoice = dbContext.Invoice.Local.SingleOrDefault(x => x.Id == invoiceId);

            var creditNote = new CreditNote();

            CopyInvoiceToCreditNote(creditNote, oldInvoice, reasonToCancel, dbContext);
            dbContext.CreditNote.Add(creditNote);
            return creditNote;
        }


        private static void CopyInvoiceToCreditNote(CreditNote creditNote, Invoice oldInv, string reasonToCancel, WellaVoDbContext dbContext)
        {
            var statusNew = CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.CreditNoteStatus, (int)CategoryEnums.SysCreditNoteStatus.SentToCdc);
            var statusCancelled = CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.InvoiceStatus, (int)CategoryEnums.SysInvoiceStatus.Cancelled);
            string creditNoteNo = WellaVo.Data.NumberSeries.NumberSeriesDatabaseHelper.GetNumberSeries(true, true, dbContext, "CreditNote", true);
            creditNote.AmountDue = oldInv.AmountDue;
            creditNote.AmountPaid = oldInv.AmountPaid;
            creditNote.BuyerId = oldInv.SellerId;        
            creditNote.BuyerVatNo = oldInv.SellerVatNo;
            creditNote.BuyerName = oldInv.SellerName;
            creditNote.CurrencyId = oldInv.CurrencyId;
            creditNote.Date = DateTime.Now;
            creditNote.DateOfPayment = oldInv.DateOfPayment;
            creditNote.CreditNoteStatusId = statusNew;
            creditNote.NetAmount = oldInv.NetAmount;
            creditNote.No = creditNoteNo;
            creditNote.Notes = reasonToCancel;                       
            creditNote.PaymentDueDate = oldInv.PaymentDueDate;
            creditNote.PaymentMethodId = oldInv.PaymentMethodId;
            creditNote.PaymentTermsId = oldInv.PaymentTermsId;
            creditNote.ReminderNo = oldInv.ReminderNo;
            creditNote.ReverseCharge = oldInv.ReverseCharge;
            creditNote.SellerId = oldInv.BuyerId;
            creditNote.SellerVatNo = oldInv.BuyerVatNo;
            creditNote.SellerName = oldInv.BuyerName;
            creditNote.Taxable = oldInv.Taxable;
            creditNote.TotalAmount = oldInv.TotalAmount;            
            creditNote.VatAmount = oldInv.VatAmount;
            creditNote.CreditNoteLines = new ObservableCollection<CreditNoteLine>();
            foreach (var item in oldInv.InvoiceLines)
            {                
                var creditNoteLine = new CreditNoteLine()
                {
                    Amount = item.Amount,
                    Calculatable = item.Calculatable,
                    CreditNote = creditNote,
                    DiscountPct = item.DiscountPct,
                    LineNo = item.LineNo,
                    CreditNoteId = creditNote.Id,
                    ItemId = item.ItemId,
                    MeasureUnitId = item.MeasureUnitId,
                    Name = item.Name,
                    Quantity = item.Quantity,
                    ServiceRenderedId = item.ServiceRenderedId,
                    UnitPrice = item.UnitPrice,
                    VatAmount = item.VatAmount,
                    VatRate = item.VatRate,

                };
                creditNote.CreditNoteLines.Add(creditNoteLine);
            }
            dbContext.CreditNoteLine.AddRange(creditNote.CreditNoteLines);
            oldInv.InvoiceStatusId = statusCancelled;
        }

        private static void CopyInvoice(Invoice newInv, Invoice oldInv, string reasonToCancel, WellaVoDbContext dbContext)
        {
            var factor = -1;
            var invstatus_sent = CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.InvoiceStatus, (int)CategoryEnums.SysInvoiceStatus.Sent);
            var invstatus_cancelled = CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.InvoiceStatus, (int)CategoryEnums.SysInvoiceStatus.Cancelled);

            string invoiceNo = string.Empty;

            if (oldInv.PaymentMethodId == EnumConstants.CashPaymentMethod.Id || oldInv.PaymentMethodId == EnumConstants.CreditCardPaymentMethod.Id)
                invoiceNo = WellaVo.Data.NumberSeries.NumberSeriesDatabaseHelper.GetNumberSeries(true, true, dbContext, "InvoiceCashPayment", true);
            else
                invoiceNo = WellaVo.Data.NumberSeries.NumberSeriesDatabaseHelper.GetNumberSeries(true, true, dbContext, "Invoice", true);

            newInv.AmountDue = -1 * oldInv.AmountDue;
            newInv.AmountPaid = -1 * oldInv.AmountPaid;
            newInv.BuyerId = oldInv.BuyerId;
            newInv.BuyerVatNo = oldInv.BuyerVatNo;
            newInv.CashDeviceId = oldInv.CashDeviceId;
            newInv.CreatedById = oldInv.CreatedById;            
            newInv.CurrencyId = oldInv.CurrencyId;
            newInv.Date = DateTime.Now;
            newInv.DateOfPayment = oldInv.DateOfPayment;
            newInv.InvoiceDeliveredBy = oldInv.InvoiceDeliveredBy;
            newInv.InvoiceStatusId = invstatus_sent;
            newInv.NetAmount = -1 * oldInv.NetAmount;
            newInv.No = invoiceNo;
            newInv.Notes = reasonToCancel;
            newInv.OrderId = oldInv.OrderId;
            newInv.PaymentDueDate = oldInv.PaymentDueDate;
            newInv.PaymentMethodId = oldInv.PaymentMethodId;
            newInv.PaymentTermsId = oldInv.PaymentTermsId;
            newInv.ReminderNo = oldInv.ReminderNo;
            newInv.ReverseCharge = oldInv.ReverseCharge;
            newInv.DifferentialTaxation = oldInv.DifferentialTaxation;
            newInv.SellerId = oldInv.SellerId;
            newInv.SellerVatNo = oldInv.SellerVatNo;
            newInv.Taxable = oldInv.Taxable;
            newInv.TotalAmount = -1 * oldInv.TotalAmount;
            newInv.VatAmount = factor * oldInv.VatAmount;
            newInv.Seller = oldInv.Seller;
            newInv.Buyer = oldInv.Buyer;
            newInv.CreatedBy = oldInv.CreatedBy;
            newInv.SellerName = oldInv.SellerName;
            newInv.BuyerName = oldInv.BuyerName;
            newInv.InvoiceLines = new ObservableCollection<InvoiceLine>();
            foreach (var item in oldInv.InvoiceLines)
            {
                var newInvLine = new InvoiceLine()
                {
                    Amount = -1 * item.Amount,
                    Calculatable = item.Calculatable,
                    Invoice = newInv,
                    DiscountPct = item.DiscountPct,
                    LineNo = item.LineNo,
                    InvoiceId = newInv.Id,
                    ItemId = item.ItemId,
                    MeasureUnitId = item.MeasureUnitId,
                    Name = item.Name,
                    Quantity = item.Quantity,
                    ServiceRenderedId = item.ServiceRenderedId,
                    UnitPrice = -1 * item.UnitPrice,
                    VatAmount = item.VatAmount * factor,
                    VatRate = item.VatRate
                };
                newInv.InvoiceLines.Add(newInvLine);
            }
            dbContext.InvoiceLine.AddRange(newInv.InvoiceLines);
            oldInv.InvoiceStatusId = invstatus_cancelled;
            oldInv.Notes = (string.IsNullOrEmpty(oldInv.Notes) ? string.Empty : oldInv.Notes + Environment.NewLine) + LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvoiceCancelledText") + newInv.No;
        }
    }
}
