/*
 * Drives a dialog that creates, edits or deletes one incoming invoice held in EditObject, which
 * InitModel loads or creates from DbContext and SaveChanges writes back. Property setters write
 * straight onto EditObject, and the amount and exchange-rate setters call CalculateAmounts to
 * derive the converted totals. Setting Issuer reads the issuer's open finance record to set the
 * invoice currency. Payments and cost centers are edited in modal FormController dialogs that
 * receive EditObject; after each dialog the selection is found again in the collection and the
 * command states are refreshed. Many properties dereference EditObject, so InitModel has to have
 * set it before the view binds.
 */
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using WPFLocalizeExtension.Extensions;
using IncomingInvoicePaymentStatus = WellaVo.Data.Models.PaymentStatus;

namespace WellaVo.IncomingInvoices
{
    /// <summary>
    /// NonShared with Export gives every import a new instance, so each opened dialog has its own
    /// edit state and selection.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class IncomingInvoiceFormViewModel : FormViewModelBase<IncomingInvoice>, IDataErrorInfo
    {
        #region Property
        /// <summary>
        /// These three fields are only the last value passed to each setter, used for its equality
        /// check; the matching getters read EditObject instead.
        /// </summary>
        private decimal exchangeRate;
        private decimal netAmountForex;
        private decimal totalAmountForex;
        private IncomingInvoicePayments selectedPayment;
        private bool reverseCharge;
        private bool diffTaxation;
        /// <summary>
        /// Status category that marks a payment as done. It is loaded in InitModel and compared by
        /// Id in IsDocumentPaid, so it is null until InitModel has run.
        /// </summary>
        private Category doneIncomingInvoicePaymentStatus;
        private DelegateCommand addCostCenterCommand;
        private DelegateCommand updateCostCenterCommand;
        private DelegateCommand deleteCostCenterCommand;
        private DelegateCommand addPaymentsCommand;
        private DelegateCommand updatePaymentsCommand;
        private DelegateCommand deletePaymentsCommand;
        private IncomingInvoiceCostCenter selectedCostCenter;
        private Currency currency;
        private List<Company> company;

        /// <summary>
        /// DifferentialTaxation and ReverseCharge are kept mutually exclusive: switching one on
        /// switches the other off.
        /// </summary>
        public bool DifferentialTaxation
        {
            get
            {
                return diffTaxation;
            }

            set
            {
                if (diffTaxation == value)
                {
                    return;
                }

                SetProperty(ref diffTaxation, value);
                EditObject.DifferentialTaxation = value;


                // Setting ReverseCharge to false re-enters its setter with value false, so that
                // setter does not touch DifferentialTaxation again and the pair cannot loop.
                if (ReverseCharge && value)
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
                EditObject.ReverseCharge = value;
                // Mirror of the rule in DifferentialTaxation: with value true, the other flag is
                // cleared through its setter so EditObject is updated too.
                if (DifferentialTaxation && value)
                {
                    DifferentialTaxation = false;
                }
            }
        }

        /// <summary>
        /// Reads the currency from the issuer's finance record whose ThruDate is null.
        /// SingleOrDefault throws if more than one such record matches.
        /// </summary>
        public string CurrencyName
        {
            get
            {
                if (Issuer != null)
                {
                    return DbContext.CompanyFinance.SingleOrDefault(x => x.CompanyId == Issuer.Id && x.ThruDate == null).Currency.Name;
                }
                return null;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Update and delete commands need a selection. Adding a payment is allowed only while
        /// CanAddPayments holds.
        /// </summary>
        public IncomingInvoiceFormViewModel()
        {
            AddCostCenterCommand = new DelegateCommand(OnAddCostCenterCommand);
            UpdateCostCenterCommand = new DelegateCommand(OnUpdateCostCenterCommand, () => SelectedCostCenter != null);
            DeleteCostCenterCommand = new DelegateCommand(OnDeleteCostCenterCommand, () => SelectedCostCenter != null);

            AddPaymentsCommand = new DelegateCommand(OnAddPaymentsCommand, () => CanAddPayments);
            UpdatePaymentsCommand = new DelegateCommand(OnUpdatePaymentsCommand, () => SelectedPayment != null);
            // A payment whose status name is "Done" cannot be deleted. UpdatePaymentsCommand opens
            // it read-only instead.
            DeletePaymentsCommand = new DelegateCommand(OnDeletePaymentsCommand, () => SelectedPayment != null && !SelectedPayment.PaymentStatus.Name.Equals("Done"));
        }
        #endregion

        #region DelegateCommand

        /// <summary>
        /// The dialog is given EditObject, so a new payment is added to
        /// EditObject.IncomingInvoicePayments and the earlier selection has to be found again
        /// afterwards.
        /// </summary>
        public void OnAddPaymentsCommand()
        {
            IncomingInvoicePayments previousPayment = SelectedPayment;
            var formController = new FormController<IncomingInvoicePayments, PaymentsForm>(null, DataAction.Create, DbContext, new object[] { EditObject });
            formController.ShowDialog();
            if (previousPayment != null)
            {

                // Unsaved payments all have Id 0, so they are matched by UniqueIdentifier. With
                // two new payments, matching on Id 0 would make SingleOrDefault throw.
                if (previousPayment.Id == 0)
                {
                    SelectedPayment = EditObject.IncomingInvoicePayments.SingleOrDefault(x => x.UniqueIdentifier.Equals(previousPayment.UniqueIdentifier, StringComparison.OrdinalIgnoreCase));
                }
                else
                {
                    SelectedPayment = EditObject.IncomingInvoicePayments.SingleOrDefault(x => x.Id == previousPayment.Id);
                }
            }
            // A new payment changes the sum that CanAddPayments compares against the total, so the
            // add button is re-evaluated.
            AddPaymentsCommand.RaiseCanExecuteChanged();
        }

        public void OnUpdatePaymentsCommand()
        {
            IncomingInvoicePayments previousPayment = SelectedPayment;
            DataAction action;
            // Payments with status name "Done" open in Read mode, so they can be viewed but not
            // changed.
            if (SelectedPayment.PaymentStatus.Name.Equals("Done"))
            {
                action = DataAction.Read;
            }
            else
            {
                action = DataAction.Modify;
            }

            var formController = new FormController<IncomingInvoicePayments, PaymentsForm>(SelectedPayment, action, DbContext, new object[] { EditObject });
            formController.ShowDialog();
            // This tests the selection as it is after the dialog closes, but previousPayment still
            // holds the payment from before it opened.
            if (SelectedPayment?.Id == 0)
            {
                SelectedPayment = EditObject.IncomingInvoicePayments.SingleOrDefault(x => x.UniqueIdentifier.Equals(previousPayment.UniqueIdentifier, StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                SelectedPayment = EditObject.IncomingInvoicePayments.SingleOrDefault(x => x.Id == previousPayment.Id);
            }
            // Editing an amount can move the payment sum across the invoice total, so the add
            // command is re-evaluated.
            AddPaymentsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The selected payment is handed to the dialog in Delete mode. The selection is not looked
        /// up again afterwards, but the add command is refreshed because the payment sum may have
        /// dropped.
        /// </summary>
        public void OnDeletePaymentsCommand()
        {
            var formController = new FormController<IncomingInvoicePayments, PaymentsForm>(SelectedPayment, DataAction.Delete, DbContext, new object[] { EditObject });
            formController.ShowDialog();
            AddPaymentsCommand.RaiseCanExecuteChanged();

        }

        /// <summary>
        /// Cost-center deletion goes through the same dialog in Delete mode. No command state
        /// depends on the cost-center collection, so nothing is refreshed afterwards.
        /// </summary>
        public void OnDeleteCostCenterCommand()
        {
            var formController = new FormController<IncomingInvoiceCostCenter, CostCenterForm>(SelectedCostCenter, DataAction.Delete, DbContext, new object[] { EditObject });
            formController.ShowDialog();
        }

        /// <summary>
        /// The selection is captured before the dialog and matched by UniqueIdentifier afterwards,
        /// so it holds whether the row is saved or new.
        /// </summary>
        public void OnUpdateCostCenterCommand()
        {
            IncomingInvoiceCostCenter currentItem = SelectedCostCenter;
            var formController = new FormController<IncomingInvoiceCostCenter, CostCenterForm>(SelectedCostCenter, DataAction.Modify, DbContext, new object[] { EditObject });
            formController.ShowDialog();
            if (currentItem != null)
            {
                SelectedCostCenter = EditObject.IncomingInvoiceCostCenter.SingleOrDefault(x => x.UniqueIdentifier.Equals(currentItem.UniqueIdentifier, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// New cost centers are added through the dialog with a null item. The previous selection,
        /// if any, is then found again by UniqueIdentifier.
        /// </summary>
        public void OnAddCostCenterCommand()
        {
            IncomingInvoiceCostCenter currentItem = SelectedCostCenter;
            var formController = new FormController<IncomingInvoiceCostCenter, CostCenterForm>(null, DataAction.Create, DbContext, new object[] { EditObject });
            formController.ShowDialog();
            if (currentItem != null)
            {
                SelectedCostCenter = EditObject.IncomingInvoiceCostCenter.SingleOrDefault(x => x.UniqueIdentifier.Equals(currentItem.UniqueIdentifier, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>
        /// The six command properties are assigned once in the constructor. Their setters only skip
        /// equal values and raise PropertyChanged.
        /// </summary>
        public DelegateCommand AddCostCenterCommand
        {
            get
            {
                return addCostCenterCommand;
            }

            set
            {
                if (object.Equals(addCostCenterCommand, value))
                {
                    return;
                }

                addCostCenterCommand = value;
                OnPropertyChanged("AddCostCenterCommand");
            }
        }

        public DelegateCommand UpdateCostCenterCommand
        {
            get
            {
                return updateCostCenterCommand;
            }

            set
            {
                if (object.Equals(updateCostCenterCommand, value))
                {
                    return;
                }

                updateCostCenterCommand = value;
                OnPropertyChanged("UpdateCostCenterCommand");
            }
        }

        public DelegateCommand DeleteCostCenterCommand
        {
            get
            {
                return deleteCostCenterCommand;
            }

            set
            {
                if (object.Equals(deleteCostCenterCommand, value))
                {
                    return;
                }

                deleteCostCenterCommand = value;
                OnPropertyChanged("DeleteCostCenterCommand");
            }
        }

        public DelegateCommand AddPaymentsCommand
        {
            get
            {
                return addPaymentsCommand;
            }

            set
            {
                if (object.Equals(addPaymentsCommand, value))
                {
                    return;
                }

                addPaymentsCommand = value;
                OnPropertyChanged("AddPaymentsCommand");
            }
        }
        public DelegateCommand UpdatePaymentsCommand
        {
            get
            {
                return updatePaymentsCommand;
            }

            set
            {
                if (object.Equals(updatePaymentsCommand, value))
                {
                    return;
                }

                updatePaymentsCommand = value;
                OnPropertyChanged("UpdatePaymentsCommand");
            }
        }
        public DelegateCommand DeletePaymentsCommand
        {
            get
            {
                return deletePaymentsCommand;
            }

            set
            {
                if (object.Equals(deletePaymentsCommand, value))
                {
                    return;
                }

                deletePaymentsCommand = value;
                OnPropertyChanged("DeletePaymentsCommand");
            }
        }

        /// <summary>
        /// The update and delete cost-center predicates read this property, so every change
        /// refreshes their can-execute state.
        /// </summary>
        public IncomingInvoiceCostCenter SelectedCostCenter
        {
            get
            {
                return selectedCostCenter;
            }

            set
            {
                if (object.Equals(selectedCostCenter, value))
                {
                    return;
                }

                selectedCostCenter = value;
                OnPropertyChanged("SelectedCostCenter");
                UpdateCostCenterCommand.RaiseCanExecuteChanged();
                DeleteCostCenterCommand.RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        /// The same pattern as SelectedCostCenter, for the payment commands. The delete predicate
        /// also reads the payment's status name.
        /// </summary>
        public IncomingInvoicePayments SelectedPayment
        {
            get
            {
                return selectedPayment;
            }

            set
            {
                if (object.Equals(selectedPayment, value))
                {
                    return;
                }

                SetProperty(ref selectedPayment, value);
                UpdatePaymentsCommand.RaiseCanExecuteChanged();
                DeletePaymentsCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The getter reads EditObject. The setter writes through and then recalculates the
        /// converted totals and the required flags.
        /// </summary>
        public decimal TotalAmountForex
        {
            get
            {
                return EditObject.TotalAmountForex;
            }

            set
            {
                if (totalAmountForex == value)
                {
                    return;
                }

                SetProperty(ref totalAmountForex, value);
                EditObject.TotalAmountForex = value;
                // Keeps EditObject.TotalAmount in step with the new foreign-currency total at the
                // current rate.
                CalculateAmounts();
            }
        }

        /// <summary>
        /// Changing the rate recomputes both converted amounts. A rate of zero or less yields
        /// converted amounts of 0.
        /// </summary>
        public decimal ExchangeRate
        {
            get
            {
                return EditObject.ExchangeRate;
            }

            set
            {
                if (exchangeRate == value)
                {
                    return;
                }

                SetProperty(ref exchangeRate, value);
                EditObject.ExchangeRate = value;
                CalculateAmounts();
            }
        }

        public decimal NetAmountForex
        {
            get
            {
                return EditObject.NetAmountForex;
            }

            set
            {
                if (netAmountForex == value)
                {
                    return;
                }

                SetProperty(ref netAmountForex, value);
                EditObject.NetAmountForex = value;
                CalculateAmounts();
            }
        }

        /// <summary>
        /// Set to the master company's currency in InitModel. This is separate from
        /// EditObject.Currency, which follows the issuer.
        /// </summary>
        public Currency Currency
        {
            get
            {
                return currency;
            }

            set
            {
                if (object.Equals(currency, value))
                {
                    return;
                }

                currency = value;
                OnPropertyChanged("Currency");
            }
        }

        /// <summary>
        /// Exposes the thread's current culture, for example for formatting amounts in the view.
        /// </summary>
        public CultureInfo Culture
        {
            get
            {
                return CultureInfo.CurrentCulture;
            }
        }

        /// <summary>
        /// Candidate issuers filled in InitModel: companies flagged as caregiver, supplier or
        /// default cash-desk client, sorted by name.
        /// </summary>
        public List<Company> Company
        {
            get
            {
                return company;
            }

            set
            {
                if (object.Equals(company, value))
                {
                    return;
                }

                company = value;
                OnPropertyChanged("Company");
            }
        }

        /// <summary>
        /// Setting an issuer also sets IssuerName and the invoice currency from the issuer's
        /// finance record with no ThruDate. Clearing it resets the currency.
        /// </summary>
        public Company Issuer
        {
            get
            {
                return EditObject.Issuer;
            }

            set
            {
                if (object.Equals(Issuer, value))
                {
                    return;
                }

                {
                    EditObject.Issuer = value;
                    EditObject.IssuerName = value?.Name;
                    if (value != null)
                    {
                        // SingleOrDefault throws if several open finance records exist for the
                        // company.
                        CompanyFinance cd = DbContext.CompanyFinance.SingleOrDefault(x => x.CompanyId == value.Id && x.ThruDate == null);
                        EditObject.Currency = cd.Currency;
                        EditObject.CurrencyId = cd.CurrencyId;
                    }
                    else
                    {
                        EditObject.Currency = null;
                        EditObject.CurrencyId = 0; //Assign zero in order to prevent "null" being passed to the selected value parameter in the XAML, which results in an exception
                    }

                    // IssuerRequired and CurrencyName both depend on the issuer, and the indexer
                    // validation checks Issuer. "Item" is the default name C# gives an indexer.
                    OnPropertyChanged(() => IssuerRequired);
                    OnPropertyChanged(() => CurrencyName);
                    OnPropertyChanged("CurrencyName");

                    OnPropertyChanged("Item");
                    OnPropertyChanged("Issuer");
                }
            }
        }

        /// <summary>
        /// The required properties return 1 when the value is missing and 0 when it is present.
        /// IsModelValid requires 0 from the issuer, net and total checks.
        /// </summary>
        public int IssuerRequired
        {
            get
            {
                if (EditObject.Issuer == null)
                {
                    return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// For example, a rate of 0 or a null EditObject gives 1, and a rate of 1.1 gives 0. Values
        /// below zero also count as missing.
        /// </summary>
        public int ExchangeRateRequired
        {
            get
            {
                if (EditObject == null || EditObject.ExchangeRate <= 0)
                {
                    return 1;
                }
                return 0;
            }
        }

        public int NetAmountForexRequired
        {
            get
            {
                if (EditObject == null || EditObject.NetAmountForex <= 0)
                {
                    return 1;
                }
                return 0;
            }
        }

        public int TotalAmountForexRequired
        {
            get
            {
                if (EditObject == null || EditObject.TotalAmountForex <= 0)
                {
                    return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// Sums every payment amount, whatever its currency or status, and compares the sum with
        /// TotalAmountForex. With a total of 500 and payments of 200 and 300, the sum reaches 500
        /// and adding is disabled. A null collection allows adding.
        /// </summary>
        public bool CanAddPayments
        {
            get
            {
                if (EditObject?.IncomingInvoicePayments != null)
                {
                    return EditObject.IncomingInvoicePayments.Sum(x => x.Amount) < EditObject.TotalAmountForex;
                }
                return true;
            }
        }

        #endregion

        #region Validation
        /// <summary>
        /// No object-level error is reported; only the per-column indexer below returns messages.
        /// </summary>
        public string Error
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Only the Issuer column is validated here, and it returns a localized required-field
        /// message. Every other column returns null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "Issuer")
                {
                    if (Issuer == null)
                    {
                        return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:FieldIsRequired");
                    }
                }

                return null;
            }
        }
        #endregion
        /// <summary>
        /// DialogResult starts false and is set to true only in SaveChanges. New invoices get
        /// today's date as both received and issue date. Other actions load the existing row by
        /// EditObjectId.
        /// </summary>
        public override void InitModel()
        {
            DialogResult = false;

            Currency = DbContext.GetMasterCompanyCurrency();
            Company = DbContext.Company.Where(x => x.IsCareGiver || x.IsSupplier || x.IsDefaultCashDeskClient).OrderBy(x => x.Name).ToList();

            if (DataAction == DataAction.Create)
            {
                EditObject = new IncomingInvoice
                {
                    ReceivedDate = DateTime.Now,
                    IssueDate = DateTime.Now,
                };
            }
            else
            {
                EditObject = DbContext.IncomingInvoice.Find(EditObjectId);
            }

            // Routing the stored flags through the setters also applies their exclusivity. If both
            // were stored as true, setting ReverseCharge clears DifferentialTaxation on
            // EditObject.
            DifferentialTaxation = EditObject.DifferentialTaxation;
            ReverseCharge = EditObject.ReverseCharge;

            // Resolved once per dialog so that IsDocumentPaid can compare payment status ids
            // without querying again.
            doneIncomingInvoicePaymentStatus = CategoryEnums.GetCategory(DbContext, CategoryTypeEnum.IncomingInvoicePaymentStatus, (int)IncomingInvoicePaymentStatus.Done);
        }

        /// <summary>
        /// Modify needs no case here: in that mode EditObject came from
        /// DbContext.IncomingInvoice.Find, so the context already tracks it.
        /// </summary>
        public override void SaveChanges()
        {
            DialogResult = true;
            switch (DataAction)
            {
                case DataAction.Create:
                    DbContext.IncomingInvoice.Add(EditObject);
                    break;

                case DataAction.Delete:
                    DbContext.IncomingInvoice.Remove(EditObject);
                    break;
            }

            // The paid status is pushed only once, and only for invoices that have a document id
            // and are fully paid. Setting IsPaidStatusUpdatedDocuWare before base.SaveChanges
            // stores the flag in the same save.
            if (ApplicationSettings.HasDocuWareRights)
            {
                if (EditObject.DocuwareDocumentId.HasValue && !EditObject.IsPaidStatusUpdatedDocuWare && IsDocumentPaid())
                {
                    DocuWareStatusHelper.SetStatus(EditObject, DbContext, null, ValteMexSettings.DocuwareOrganisationName, StatusValueType.Obligatory, DocuwareFieldsType.IsZahlungsgutschrift_Satzart);
                    EditObject.IsPaidStatusUpdatedDocuWare = true;
                }
            }

            base.SaveChanges();
        }

        /// <summary>
        /// Combines the entity's own validation with the issuer, net-amount and total-amount
        /// checks.
        /// </summary>
        protected override bool IsModelValid()
        {
            return DbContext.Entry(EditObject).GetValidationResult().IsValid
                && IssuerRequired == 0 && NetAmountForexRequired == 0 && TotalAmountForexRequired == 0;
        }

        /// <summary>
        /// Converts by dividing the foreign amount by the rate. For example, a total of 1100 at a
        /// rate of 1.1 gives 1000. A rate of zero or less gives 0 instead of a division error.
        /// Afterwards the required flags are notified because the amounts may have changed.
        /// </summary>
        private void CalculateAmounts()
        {
            EditObject.TotalAmount = EditObject.ExchangeRate > 0 ? EditObject.TotalAmountForex / EditObject.ExchangeRate : 0;
            EditObject.NetAmount = EditObject.ExchangeRate > 0 ? EditObject.NetAmountForex / EditObject.ExchangeRate : 0;
            OnPropertyChanged(() => NetAmountForexRequired);
            OnPropertyChanged(() => TotalAmountForexRequired);
            OnPropertyChanged(() => ExchangeRateRequired);
        }

        /// <summary>
        /// Adds up only payments with the done status. Payments in the invoice currency count as
        /// they are; payments in the master currency are multiplied by ExchangeRate, the inverse of
        /// CalculateAmounts; any other currency is ignored. For example, with a total of 1100 and a
        /// rate of 1.1, done payments of 550 in the invoice currency and 500 in the master currency
        /// give 550 + 550 = 1100. That counts as paid if the invoice is Accepted.
        /// </summary>
        private bool IsDocumentPaid()
        {
            if (EditObject.IncomingInvoicePayments == null)
            {
                return false;
            }
            Currency masterCompanyCurrency = DbContext.GetMasterCompanyCurrency();
            decimal amount = 0;
            foreach (var ips in EditObject.IncomingInvoicePayments)
            {
                if (doneIncomingInvoicePaymentStatus.Id == ips.PaymentStatusId)
                {
                    if (ips.CurrencyId == EditObject.CurrencyId)
                    {
                        amount += ips.Amount;
                    }
                    else if (ips.CurrencyId == masterCompanyCurrency.Id)
                    {
                        amount += ips.Amount * EditObject.ExchangeRate;
                    }
                }
            }

            // Both sides are rounded to two decimals, so small fractions left over from the
            // conversion do not block the match.
            return Math.Round(amount, 2) == Math.Round(EditObject.TotalAmountForex, 2) && EditObject.Accepted;
        }
    }
}
