/*
 * Creates invoices or offers for a vehicle and sends them to clients the user picks.
 * GenerateInvoice and GenerateOffer each open their own database context. Each takes an
 * application-wide lock by writing a fresh GUID into the Setup row named LockId, but only while
 * that row is empty. Each then builds a one-line document from the vehicle owner, the buyer's
 * current finance record and the vehicle's sale price, saves it, and clears the lock in finally.
 * The two AndSend methods show a client selection dialog, generate one document per chosen client
 * and pass the results, keyed by company, to SendDocumentAction inside a progress dialog. Failures
 * are shown to the user and come back as null rather than being thrown.
 */
using WellaVo.Data.Models;
using Category = WellaVo.Data.Models.Category;
using WellaVo.Data.NumberSeries;
using WellaVo.Infrastructure.MessageService;
using Microsoft.Practices.Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using WPFLocalizeExtension.Extensions;
using Action = System.Action;
using Mouse = System.Windows.Input.Mouse;

namespace WellaVo.Infrastructure
{
    public class VehicleDocumentGenerator
    {
        /// <summary>
        /// A static initializer reads this text once, when the class is first used, so it keeps the
        /// language active at that moment.
        /// </summary>
        private static string sendDocumentMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SendingDocumentMessage");

        /// <summary>
        /// Returns the saved invoice, linked to the vehicle. It returns null when the lock is held
        /// elsewhere, the due-day or minimum-amount setting is missing or unparseable, the buyer
        /// has no current finance record, or any exception occurs.
        /// </summary>
        public static Invoice GenerateInvoice(VehicleDetail vehicleDetail, int buyerId)
        {
            // The GUID marks this call's ownership of the lock, so finally clears only a value
            // this call wrote.
            Guid uuid = Guid.NewGuid();
            using (WellaVoDbContext dbContext = new WellaVoDbContext())
            {
                try
                {
                    // The update matches only while Value is null. If another call holds the lock,
                    // no row changes and the count query below returns 0.
                    dbContext.Database.ExecuteSqlCommand("update Setup set value = '" + uuid.ToString() + "' where Name = 'LockId' and Value is null");

                    // A count of 1 means this call now owns the lock; 0 means another holder wrote
                    // its own GUID first.
                    int lockAvailable = dbContext.Database.SqlQuery<int>("select count(*) from Setup where name = 'LockId' and value = '" + uuid.ToString() + "'").FirstOrDefault();

                    string documentType = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Invoice");

                    // On failure the cursor override is reset and an alert shown. The finally
                    // block still runs, but its update matches no row because the stored value is
                    // not this GUID.
                    if (lockAvailable < 1)
                    {
                        Mouse.OverrideCursor = null;
                        MessageService.MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DocumentFailed"));
                        return null;
                    }
                    Category paymentMethod = CategoryEnums.GetCategory(CategoryTypeEnum.PAYMENT_METHOD, (int)Payment_Method.DIRECT_DEPOSIT);

                    Category invoiceStatus = CategoryEnums.GetCategory(CategoryTypeEnum.INVOICE_STATUS, (int)InvoiceStatusEnum.Not_Paid);

                    // Setting names are compared case-insensitively.
                    Setup dueDaySetup = dbContext.Setup.FirstOrDefault(x => String.Compare(x.Name, "DueDay.Invoice", true) == 0);
                    Setup minimumAmount = dbContext.Setup.FirstOrDefault(x => String.Compare(x.Name, "MinimumAmount.Invoice", true) == 0);

                    DateTime dateTime = DateTime.Now;
                    Decimal outValue = new decimal();
                    int dueDay = 0;
                    // Both flags are true when the setting is missing, blank or unparseable, which
                    // is why true leads to the failure branch. TryParse runs only when the row
                    // exists and is not blank: a Value of "14" gives dueDay 14 and false, while
                    // "abc" gives true.
                    var dueDayParsed = dueDaySetup == null || String.IsNullOrWhiteSpace(dueDaySetup.Value) ||
                                     !int.TryParse(dueDaySetup.Value, out dueDay);
                    var minAmountParsed = minimumAmount == null || String.IsNullOrWhiteSpace(minimumAmount.Value) ||
                                        !decimal.TryParse(minimumAmount.Value, out outValue);
                    // When both settings fail, both messages are joined into a single alert.
                    if (dueDayParsed || minAmountParsed)
                    {
                        String message = String.Empty;
                        if (dueDayParsed)
                        {
                            message = String.Format(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoDueDayFailed"), documentType) + Environment.NewLine;
                        }
                        if (minAmountParsed)
                        {
                            message += String.Format(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoMinimumAmountFailed"), documentType);
                        }
                        MessageService.MessageService.ShowAlertMessage(message);
                        return null;
                    }
                    // A database function computes the due date from dueDay and today's date,
                    // passed as year-month-day without zero padding. If no row comes back,
                    // FirstOrDefault yields DateTime.MinValue.
                    DateTime dueDate = dbContext.Database.SqlQuery<DateTime>("select dbo.GetNextPeriodDate(" + dueDay + ",'" + dateTime.Year + "-" +
                                                                              dateTime.Month + "-" +
                                                                              dateTime.Day + "')").FirstOrDefault();

                    //seller
                    Company seller = dbContext.Company.FirstOrDefault(x => x.Id == vehicleDetail.OwnerId);
                    // The current finance record is the one without a ThruDate. If the seller has
                    // none, there is no seller VAT number and the currency falls back to the
                    // buyer's.
                    var sellerCompanyFinance = dbContext.CompanyFinance.FirstOrDefault(x => x.CompanyId == seller.Id && x.ThruDate == null);
                    string sellerVatNumber = null;
                    if (sellerCompanyFinance != null && sellerCompanyFinance.HasVatRegistration &&
                        !String.IsNullOrEmpty(sellerCompanyFinance.VatRegNo1) &&
                        !String.IsNullOrEmpty(sellerCompanyFinance.VatRegNo2))
                    {
                        // A VAT number is the two registration parts joined together, and only
                        // when the company is VAT registered and both parts are present.
                        sellerVatNumber = sellerCompanyFinance.VatRegNo1 + sellerCompanyFinance.VatRegNo2;
                    }
                    //buyer
                    String invoiceNo = NumberSeriesDatabaseHelper.GetNumberSeries(save: true, reloadLine: true, databaseContext: dbContext, entityName: "Invoice");
                    string buyerVatNumber = null;
                    // SingleOrDefault throws if the buyer has more than one finance record without
                    // a ThruDate; the catch block turns that into an error box and a null result.
                    CompanyFinance buyerCompanyFinance = dbContext.CompanyFinance.SingleOrDefault(x => x.CompanyId == buyerId && x.ThruDate == null);

                    // No alert is shown on this path; the caller only sees null.
                    if(buyerCompanyFinance == null)
                    {
                        return null;
                    }
                    if (buyerCompanyFinance.HasVatRegistration)
                        if (!String.IsNullOrEmpty(buyerCompanyFinance.VatRegNo1) &&
                        !String.IsNullOrEmpty(buyerCompanyFinance.VatRegNo2))
                        {
                            buyerVatNumber = buyerCompanyFinance.VatRegNo1 + buyerCompanyFinance.VatRegNo2;
                        }

                    // BuyerName is read through the finance record's Company navigation.
                    // ReminderNo starts at 0, and the VIN is kept in Notes.
                    Invoice invoice = new Invoice()
                    {
                        No = invoiceNo,
                        Date = DateTime.Today,
                        BuyerId = buyerCompanyFinance.CompanyId,
                        BuyerVatNo = buyerVatNumber,
                        BuyerName = buyerCompanyFinance.Company.Name,
                        SellerId = seller.Id,
                        SellerVatNo = sellerVatNumber,
                        SellerName = seller.Name,
                        PaymentTermsId = buyerCompanyFinance.PaymentTermsId,
                        PaymentMethodId = paymentMethod.Id,
                        CurrencyId = sellerCompanyFinance != null ? sellerCompanyFinance.CurrencyId : buyerCompanyFinance.CurrencyId,
                        InvoiceStatusId = invoiceStatus.Id,
                        ReminderNo = 0,
                        DateOfPayment = DateTime.Now,
                        PaymentDueDate = dueDate,
                        Notes = vehicleDetail.VIN
                    };

                    var currentEmployee = dbContext.GetCurrentEmployee();
                    // CreatedBy stays unset when no current employee is found.
                    if (currentEmployee != null)
                    {
                        invoice.CreatedBy = currentEmployee;
                        invoice.CreatedById = currentEmployee.Id;
                    }

                    ObservableCollection<InvoiceLine> invoiceLines = new ObservableCollection<InvoiceLine>();

                    // The single line is named brand plus model with quantity 1. Price and VAT
                    // come from the vehicle's VehicleSale row when one exists; otherwise they keep
                    // their defaults.
                    InvoiceLine invoiceLine = new InvoiceLine()
                    {
                        LineNo = 1,
                        Name = vehicleDetail.BrandName + " " + vehicleDetail.ModelName,
                        Quantity = 1

                    };
                    var vehicleSale = dbContext.VehicleSale.FirstOrDefault(x => x.VehicleId == vehicleDetail.Id);
                    if (vehicleSale != null)
                    {
                        invoiceLine.UnitPrice = vehicleSale.Price;
                        // A missing VAT rate becomes 0.
                        invoiceLine.VatRate = vehicleSale.VatRate == null ? 0 : vehicleSale.VatRate ?? 0;
                    }
                    // The line is calculated before the invoice, because invoice.Calculate totals
                    // the lines passed to it.
                    invoiceLine.Calculate();

                    invoiceLines.Add(invoiceLine);

                    invoice.InvoiceLines = invoiceLines;

                    invoice.Calculate(invoiceLines);

                    dbContext.Invoice.Add(invoice);

                    // Linking the vehicle to the new invoice lets the one SaveChanges below store
                    // the invoice, its line and the link together.
                    var vehicle = dbContext.Vehicle.FirstOrDefault(x => x.Id == vehicleDetail.Id);
                    if (vehicle != null)
                    {
                        vehicle.Invoice = invoice;
                    }

                    dbContext.SaveChanges();

                    return invoice;
                }
                catch (Exception ex)
                {
                    // The error is shown and null returned; finally still releases the lock.
                    MessageService.MessageService.ShowErrorBox(ex);
                    return null;
                }
                finally
                {

                    // Runs on every exit, including the early returns, before the context is
                    // disposed. The update clears the row only if it still holds this call's GUID.
                    dbContext.Database.ExecuteSqlCommand("update Setup set value = null where Name = 'LockId' and Value = '" + uuid.ToString() + "'");
                }

            }

        }

        /// <summary>
        /// Follows GenerateInvoice, but needs no due-day or minimum-amount settings, uses the
        /// "OfferNo" number series and the Open quote status, and does not link the vehicle. It
        /// returns null on the same lock, buyer and exception failures.
        /// </summary>
        public static Offer GenerateOffer(VehicleDetail vehicleDetail, int buyerId)
        {
            Guid uuid = Guid.NewGuid();
            using (WellaVoDbContext dbContext = new WellaVoDbContext())
            {
                try
                {
                    dbContext.Database.ExecuteSqlCommand("update Setup set value = '" + uuid.ToString() + "' where Name = 'LockId' and Value is null");

                    int lockAvailable = dbContext.Database.SqlQuery<int>("select count(*) from Setup where name = 'LockId' and value = '" + uuid.ToString() + "'").FirstOrDefault();

                    string documentType = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Offer");

                    if (lockAvailable < 1)
                    {
                        Mouse.OverrideCursor = null;
                        MessageService.MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DocumentFailed"));
                        return null;
                    }
                    Category paymentMethod = CategoryEnums.GetCategory(CategoryTypeEnum.PAYMENT_METHOD, (int)Payment_Method.DIRECT_DEPOSIT);

                    // Offers take their status from the quote status category.
                    Category offerStatus = CategoryEnums.GetCategory(CategoryTypeEnum.QUOTE_STATUS, (int)QuoteStatusEnum.Open);
                    
                    //seller
                    Company seller = dbContext.Company.FirstOrDefault(x => x.Id == vehicleDetail.OwnerId);
                    var sellerCompanyFinance = dbContext.CompanyFinance.FirstOrDefault(x => x.CompanyId == seller.Id && x.ThruDate == null);
                    string sellerVatNumber = null;
                    if (sellerCompanyFinance != null && sellerCompanyFinance.HasVatRegistration &&
                        !String.IsNullOrEmpty(sellerCompanyFinance.VatRegNo1) &&
                        !String.IsNullOrEmpty(sellerCompanyFinance.VatRegNo2))
                    {
                        sellerVatNumber = sellerCompanyFinance.VatRegNo1 + sellerCompanyFinance.VatRegNo2;
                    }
                    //buyer
                    String offerNo = NumberSeriesDatabaseHelper.GetNumberSeries(save: true, reloadLine: true, databaseContext: dbContext, entityName: "OfferNo");
                    string buyerVatNumber = null;
                    CompanyFinance buyerCompanyFinance = dbContext.CompanyFinance.SingleOrDefault(x => x.CompanyId == buyerId && x.ThruDate == null);

                    if(buyerCompanyFinance == null)
                    {
                        return null;
                    }

                    if(buyerCompanyFinance.HasVatRegistration)
                        if (!String.IsNullOrEmpty(buyerCompanyFinance.VatRegNo1) &&
                        !String.IsNullOrEmpty(buyerCompanyFinance.VatRegNo2))
                        {
                            buyerVatNumber = buyerCompanyFinance.VatRegNo1 + buyerCompanyFinance.VatRegNo2;
                        }
                    
                    Offer offer = new Offer()
                    {
                        No = offerNo,
                        Date = DateTime.Today,
                        BuyerId = buyerCompanyFinance.CompanyId,
                        BuyerVatNo = buyerVatNumber,
                        BuyerName = buyerCompanyFinance.Company.Name,
                        SellerId = seller.Id,
                        SellerVatNo = sellerVatNumber,
                        SellerName = seller.Name,
                        PaymentTermsId = buyerCompanyFinance.PaymentTermsId,
                        PaymentMethodId = paymentMethod.Id,
                        CurrencyId = sellerCompanyFinance != null ? sellerCompanyFinance.CurrencyId : buyerCompanyFinance.CurrencyId,
                        OfferStatusId = offerStatus.Id,
                        Notes = vehicleDetail.VIN
                    };

                    var currentEmployee = dbContext.GetCurrentEmployee();
                    if (currentEmployee != null)
                    {
                        offer.CreatedBy = currentEmployee;
                        offer.CreatedById = currentEmployee.Id;
                    }

                    ObservableCollection<OfferLine> offerLines = new ObservableCollection<OfferLine>();

                    OfferLine offerLine = new OfferLine()
                    {
                        LineNo = 1,
                        Name = vehicleDetail.BrandName + " " + vehicleDetail.ModelName,
                        Quantity = 1

                    };
                    var vehicleSale = dbContext.VehicleSale.FirstOrDefault(x => x.VehicleId == vehicleDetail.Id);
                    if(vehicleSale != null)
                    {
                        offerLine.UnitPrice = vehicleSale.Price;
                        // The cast runs only after the null check, so a missing VAT rate becomes
                        // 0.
                        offerLine.VatRate = vehicleSale.VatRate == null ? 0 : (decimal)vehicleSale.VatRate;    
                    }

                    offerLine.Calculate();

                    offerLines.Add(offerLine);

                    offer.OfferLines = offerLines;

                    offer.Calculate(offerLines);

                    dbContext.Offer.Add(offer);

                    // Saves the offer and its line in one call; the vehicle record is left
                    // unchanged.
                    dbContext.SaveChanges();

                    return offer;
                }
                catch (Exception ex)
                {
                    MessageService.MessageService.ShowErrorBox(ex);
                    return null;
                }
                finally
                {

                    dbContext.Database.ExecuteSqlCommand("update Setup set value = null where Name = 'LockId' and Value = '" + uuid.ToString() + "'");
                }

            }

        }

        /// <summary>
        /// Clients whose offer comes back null are left out. Nothing is sent when the dialog
        /// returns no clients or when every offer failed.
        /// </summary>
        public static void GenerateOffersAndSend(VehicleDetail vehicleDetail)
        {
            List<Company> clients = new List<Company>();
            clients = GetClientsToSend();

            if (!clients.Any())
            {
                return;
            }
            Dictionary<Company, Object> documents = new Dictionary<Company, object>();

            foreach (Company company in clients)
            {
                // Each call takes and releases the lock on its own, so offers are created one
                // client at a time.
                Offer offer = GenerateOffer(vehicleDetail, company.Id);

                if (offer != null)
                {
                    documents.Add(company, offer);
                }
            }
            if (documents.Count == 0)
            {
                return;
            }
            // Dispatcher.Invoke runs the progress dialog on the UI thread and waits for it. The
            // dialog is owned by the application's first window, and sending happens inside its
            // action.
            Application.Current.Dispatcher.Invoke(new Action(() => 
            {
                ProgressDialog.Execute(Application.Current.Windows[0], sendDocumentMessage,
                () =>
                {
                    SendDocumentAction.Send(documents);

                }, "ValteMex");
            }), DispatcherPriority.Normal);
        }

        /// <summary>
        /// Same flow as GenerateOffersAndSend for invoices, except that the send step runs even
        /// when documents is empty.
        /// </summary>
        public static void GenerateInvoicesAndSend(VehicleDetail vehicleDetail)
        {
            List<Company> clients = new List<Company>();
            clients = GetClientsToSend();

            if (!clients.Any())
            {
                return;
            }
            Dictionary<Company, Object> documents = new Dictionary<Company, object>();

            foreach (Company company in clients)
            {
                Invoice invoice = GenerateInvoice(vehicleDetail, company.Id);

                if (invoice != null)
                {
                    // Only the returned in-memory invoice changes here; GenerateInvoice has
                    // already saved it and disposed its context.
                    invoice.InvoiceStatusId = CategoryEnums.GetCategory(CategoryTypeEnum.INVOICE_STATUS, (int)InvoiceStatusEnum.Not_Paid).Id;
                    documents.Add(company, invoice);
                }
            }

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                ProgressDialog.Execute(Application.Current.Windows[0], sendDocumentMessage,
                () =>
                {
                    SendDocumentAction.Send(documents);

                }, "ValteMex");
            }), DispatcherPriority.Normal);

        }

        /// <summary>
        /// Shows the client selection dialog modally and returns the view model's result as a new
        /// list.
        /// </summary>
        public static List<Company> GetClientsToSend()
        {

            SelectClientsForm selectForm = new SelectClientsForm();
            selectForm.Owner = Application.Current.Windows[0];
            selectForm.ViewModel = new SelectClientsFormViewModel();
            // The dialog's view model gets its own new context, separate from the contexts used to
            // generate documents.
            selectForm.ViewModel.DbContext = new WellaVoDbContext();
            selectForm.ViewModel.InitModel();
            // ShowDialog blocks until the window closes, so ReturnResult is read only after the
            // user has chosen.
            selectForm.ShowDialog();

            return selectForm.ViewModel.ReturnResult.ToList();
        }
    }
}
