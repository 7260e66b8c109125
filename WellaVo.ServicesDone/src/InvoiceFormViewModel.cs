/*
 * Turns a care recipient's uninvoiced rendered services into a draft invoice through a dialog.
 * LoadData creates the context kept in a field and fills the recipient list, minimum amount and
 * currency, each through its own short-lived context. Choosing a CareRecipientId loads that
 * recipient's open services and their total. GenerateCommand is enabled once the rounded total
 * reaches the minimum amount, and it builds the invoice and lines in memory against the shared
 * context. OkCommand then saves them in one transaction, while CancelCommand rolls back and
 * closes; all three commands use the context from LoadData, so it must run first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using static WellaVo.Infrastructure.ResourceLoader.ResourceLoaderProvider;
using WellaVo.Data.NumberSeries;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.ServicesDone
{
    /// <summary>
    /// NonShared makes MEF create a new instance for every import, so each dialog gets its own
    /// selection, generated invoice and context.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class InvoiceFormViewModel : BindableBase
    {
        #region Fields

        #region Final Fields

        /// <summary>
        /// Localized text is resolved once, when the instance is constructed.
        /// </summary>
        private readonly string careRecipientRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CareRecipientRequiredNotificationMessage");
        private readonly string numberSeriesHasExpiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NumberSeriesHasExpiredNotificationMessage");

        /// <summary>
        /// Number series name used both by the expiry and open-series checks and when
        /// OkCommandExecute draws the invoice number.
        /// </summary>
        private const string NrSeriesEntityName = "InvoiceDraftNo";
        private readonly string noOpenNumberSeries = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoOpenNumberSeries");
        #endregion

        #region Volatile fields

        private int? careRecipientId;
        private bool dialogResult;
        /// <summary>
        /// Holds the invoice and lines built by InvoiceGenerator; null means nothing has been
        /// generated for the current recipient, and OK then closes without saving.
        /// </summary>
        private Tuple<Invoice, ObservableCollection<InvoiceLine>> invoceAndLines;
        /// <summary>
        /// Created by LoadData and shared by generation and saving; CancelCommandExecute or
        /// CloseForm disposes it.
        /// </summary>
        private WellaVoDbContext context;
        /// <summary>
        /// Becomes true once the notification has been displayed, after which CheckForNotifications
        /// does nothing more for this instance.
        /// </summary>
        private bool isNotificationShown;

        #endregion

        #endregion

        #region Constructors

        public InvoiceFormViewModel()
        {
            OkCommand = new DelegateCommand(OkCommandExecute);
            CancelCommand = new DelegateCommand(CancelCommandExecute);
            // The command's can-execute reads EnabelGenarate, but it is only requeried when
            // RaiseCanExecuteChanged is called, as FillServiceRendered and the CareRecipientId
            // setter do.
            GenerateCommand = new DelegateCommand(OnGenerateCommand, () => EnabelGenarate);

            NotificationMessages = new List<string>();
        }

        #endregion

        #region Public methods

        public bool DialogResult
        {
            get => dialogResult;
            set
            {
                if (dialogResult == value)
                    return;
                dialogResult = value;
                OnPropertyChanged(() => DialogResult);
            }
        }

        private ObservableCollection<ServiceRendered> serviceRenderedList;

        public ObservableCollection<ServiceRendered> ServiceRenderedList
        {
            get => serviceRenderedList;
            set
            {
                if (Equals(serviceRenderedList, value))
                    return;
                serviceRenderedList = value;
                OnPropertyChanged(() => ServiceRenderedList);
            }
        }

        private ObservableCollection<Company> careRecipientList;

        public ObservableCollection<Company> CareRecipientList
        {
            get => careRecipientList;
            set
            {
                if (Equals(careRecipientList, value))
                    return;
                careRecipientList = value;
                OnPropertyChanged(() => CareRecipientList);
            }
        }

        private Action closeAction;

        public Action CloseAction
        {
            get => closeAction;
            set
            {
                if (Equals(closeAction, value))
                    return;
                closeAction = value;
                OnPropertyChanged(() => CloseAction);
            }
        }

        private DelegateCommand okCommand;

        public DelegateCommand OkCommand
        {
            get => okCommand;
            set
            {
                if (Equals(okCommand, value))
                    return;
                okCommand = value;
                OnPropertyChanged(() => OkCommand);
            }
        }

        private DelegateCommand generateCommand;

        public DelegateCommand GenerateCommand
        {
            get => generateCommand;
            set
            {
                if (Equals(generateCommand, value))
                    return;
                generateCommand = value;
                OnPropertyChanged(() => GenerateCommand);
            }
        }

        private DelegateCommand cancelCommand;

        public DelegateCommand CancelCommand
        {
            get => cancelCommand;
            set
            {
                if (Equals(cancelCommand, value))
                    return;
                cancelCommand = value;
                OnPropertyChanged(() => CancelCommand);
            }
        }

        private decimal total;

        public decimal Total
        {
            get => total;
            set
            {
                if (Equals(total, value))
                    return;
                total = value;
                // EnabelGenarate depends on Total, so bindings to it are told to refresh too.
                OnPropertyChanged(() => EnabelGenarate);
                OnPropertyChanged(() => Total);
            }
        }

        private string currencyCode;

        public string CurrencyCode
        {
            get => currencyCode;
            set
            {
                if (string.Equals(currencyCode, value, StringComparison.Ordinal))
                    return;
                currencyCode = value;
                OnPropertyChanged(() => CurrencyCode);
            }
        }


        private decimal minimumAmount;

        public decimal MinimumAmount
        {
            get => minimumAmount;
            set
            {
                if (Equals(minimumAmount, value))
                    return;
                minimumAmount = value;
                // MinimumAmount is set during LoadData, before any recipient is chosen, so the
                // command's state is requeried later when a recipient's services load.
                OnPropertyChanged(() => EnabelGenarate);
                OnPropertyChanged(() => MinimumAmount);
            }
        }


        public string CareGiverText
        {
            get
            {
                // Until the setup-table resources are loaded the label is empty rather than looked
                // up.
                if (!SetupTableResourceLoader.ResourcesLoaded)
                    return string.Empty;
                return SetupTableResourceLoader.GetText("CareGiver");
            }
        }

        public string CareRecipientText
        {
            get
            {
                if (!SetupTableResourceLoader.ResourcesLoaded)
                    return string.Empty;
                return SetupTableResourceLoader.GetText("CareRecipient");
            }
        }


        /// <summary>
        /// Total is rounded to two places, half away from zero: with MinimumAmount 50, a Total of
        /// 49.995 rounds to 50.00 and enables generation, while 49.994 rounds to 49.99 and does
        /// not.
        /// </summary>
        public bool EnabelGenarate => MinimumAmount <= Math.Round(Total,2,MidpointRounding.AwayFromZero);

        public int? CareRecipientId
        {
            get => careRecipientId;
            set
            {
                // The check before SetProperty keeps the reload and the reset of the generated
                // invoice from running when the same id is set again.
                if (Equals(careRecipientId, value))
                    return;
                SetProperty(ref careRecipientId, value, () => CareRecipientId);
                OnPropertyChanged(() => IsCareRecipientSelected);
                // Discards any invoice generated for the previous recipient, so OK cannot save it
                // under the new selection.
                invoceAndLines = null;
                // Null, zero and negative ids all clear the list and total;
                // IsCareRecipientSelected still reports true for zero or a negative id because it
                // only checks HasValue.
                if (careRecipientId.HasValue && careRecipientId.Value > 0)
                {
                    FillServiceRendered(CareRecipientId.Value);
                }
                else
                {
                    // ServiceRenderedList is null until the first FillServiceRendered, so a fresh
                    // empty list replaces it here.
                    ServiceRenderedList = new ObservableCollection<ServiceRendered>();
                    Total = Decimal.Zero;
                    GenerateCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public bool IsCareRecipientSelected => CareRecipientId.HasValue;

        public bool IsNotificationShown
        {
            get => isNotificationShown;
            set
            {
                if (isNotificationShown == value)
                    return;
                isNotificationShown = value;
                OnPropertyChanged(() => IsNotificationShown);
            }
        }

        private ICollection<string> notificationMessages;

        public ICollection<string> NotificationMessages
        {
            get => notificationMessages;
            set
            {
                if (Equals(notificationMessages, value))
                    return;
                notificationMessages = value;
                OnPropertyChanged(() => NotificationMessages);
            }
        }

        public void LoadData()
        {
            // The dialog starts as not confirmed; only CloseForm sets it to true.
            DialogResult = false;
            // This context stays open for the dialog's lifetime; the Fill methods below use their
            // own.
            context = new WellaVoDbContext();
            FillCareRecipientList();
            FillCurrency();
        }

        public void CheckForMandatoryData()
        {
            // CareRecipientList is only assigned by LoadData, so this must be called after it.
            if (!CareRecipientList.Any())
                NotificationMessages.Add(careRecipientRequiredNotificationMessage);

            // Messages accumulate, so an expired series and a missing open series can both be
            // reported.
            using (var context = new WellaVoDbContext())
            {
                if (NumberSeriesDatabaseHelper.NumberSeriesHasExpired(context, NrSeriesEntityName))
                    NotificationMessages.Add(string.Format(numberSeriesHasExpiredNotificationMessage, NrSeriesEntityName));
                if (!NumberSeriesDatabaseHelper.HasOpenNumberSeries(context, NrSeriesEntityName))
                {
                    NotificationMessages.Add(string.Format(noOpenNumberSeries, NrSeriesEntityName));
                }
            }
        }

        public void CheckForNotifications()
        {
            // Messages are kept until they are actually shown, and nothing is queued once the
            // notification has appeared.
            if (IsNotificationShown || !NotificationMessages.Any())
                return;

            // Queued on the UI dispatcher so the notification appears after the current work on
            // that thread; the shown flag is only set inside the queued action.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                new Action(() =>
                {
                    NotificationService.ShowNotification(NotificationMessages, "NotificationInvalidData", "InvalidData");

                    IsNotificationShown = true;

                    // Cleared after display so a later check starts from an empty list.
                    NotificationMessages.Clear();
                }));
        }

    #endregion

    #region Private methods

    /// <summary>
    /// Reloads the recipient's services into a new context; Total is zeroed first so it reads zero
    /// if loading throws.
    /// </summary>
    private void FillServiceRendered(int recipientId)
    {
        Total = Decimal.Zero;

        using (var context = new WellaVoDbContext())
        {
            // With a period end date, only services ending before that date are taken; without
            // one, any service that has an end time. In both cases InvoiceId must be null, i.e.
            // the service is not yet invoiced.
            var lastDate = PeriodServiceDoneHelper.GetPeriodEndDate(context);
            if (lastDate != null)
                context.ServiceRendered
                    .Include(x => x.MeasureUnit)
                    .Include(x => x.SocialWorker)
                    .Include(x => x.Client)
                    .Include(x => x.Service)
                    .Where(x => x.ClientId == recipientId && x.EndTime < lastDate && x.InvoiceId == null).Load();
            else
                context.ServiceRendered
                    .Include(x => x.MeasureUnit)
                    .Include(x => x.SocialWorker)
                    .Include(x => x.Client)
                    .Include(x => x.Service)
                    .Where(x => x.ClientId == recipientId && x.EndTime != null && x.InvoiceId == null).Load();

            // The context is new, so Local holds exactly the rows just loaded; the Includes above
            // make Service and the other navigation properties available after this context is
            // disposed, which InvoiceGenerator relies on for Service.Name.
            ServiceRenderedList = new ObservableCollection<ServiceRendered>(context.ServiceRendered.Local);
            Total = ServiceRenderedList.Sum(x => x.SumSellPrice);
            GenerateCommand.RaiseCanExecuteChanged();
        }

        OnPropertyChanged(() => ServiceRenderedList);
        OnPropertyChanged(() => Total);
        OnPropertyChanged(() => CurrencyCode);
    }

    private void FillCareRecipientList()
    {
        using (var context = new WellaVoDbContext())
        {
            // If the setup row is missing or does not parse as a decimal in the current culture,
            // MinimumAmount keeps its previous value, zero on first load.
            var minimumAmountValue = context.Database.SqlQuery<string>("select value from Setup where name = 'MinimumAmount.Invoice'").FirstOrDefault();
            if (decimal.TryParse(minimumAmountValue, out decimal amount))
            {
                MinimumAmount = amount;
            }

            // Only active companies flagged as care recipients are offered.
            context.Company.Where(x => x.IsCareRecipient && x.IsActive).Load();
            CareRecipientList = new ObservableCollection<Company>(context.Company.Local);
        }
    }

    private void FillCurrency()
    {
        using (var context = new WellaVoDbContext())
        {
            var seller = context.GetCurrentCompany();
            var currency = context.GetMasterCompanyCurrency();
            CurrencyCode = currency.Code;
        }
    }

    #endregion

    #region Commands

    /// <summary>
    /// Rolls back any transaction still open on the shared context before disposing it;
    /// DialogResult is left false.
    /// </summary>
    private void CancelCommandExecute()
    {
        if (context.Database.CurrentTransaction != null)
        {
            context.Database.CurrentTransaction.Rollback();
        }
        context.Dispose();
        CloseAction?.Invoke();
    }

    private void OkCommandExecute()
    {
        // With nothing generated, OK closes the dialog as confirmed without writing anything.
        if (invoceAndLines == null)
        {
            CloseForm();
            return;
        }

        try
        {
            // The number draw, invoice insert and service updates all go through this context
            // inside one transaction, so an exception in any of them rolls back all of them.
            context.Database.BeginTransaction();

            //AddInvoice
            invoceAndLines.Item1.No = NumberSeriesDatabaseHelper.GetNumberSeries(true,false,context,NrSeriesEntityName,true);
            invoceAndLines.Item1.Calculate(invoceAndLines.Item2);

            context.Invoice.Add(invoceAndLines.Item1);
            context.InvoiceLine.AddRange(invoceAndLines.Item2.ToList());

            // The invoice Id is read only after this save, and the service rows are then stamped
            // with it.
            context.SaveChanges();

            //UpdateServiceRendered
            var invoiceId = invoceAndLines.Item1.Id;
            foreach (var item in ServiceRenderedList)
            {
                // Each service is looked up again in the shared context, so the change is tracked
                // and persisted by the second SaveChanges.
                var serviceRendered = context.ServiceRenderedDetail.Find(item.Id);
                serviceRendered.InvoiceId = invoiceId;
            }

            context.SaveChanges();

            context.Database.CurrentTransaction.Commit();

            // The confirmation text receives the invoice number, buyer name and seller name as
            // arguments 0, 1 and 2.
            MessageService.ShowAlertMessage(string.Format(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ConfirmInvoice"),invoceAndLines.Item1.No, invoceAndLines.Item1.Buyer.Name,
                invoceAndLines.Item1.Seller.Name));
            CloseForm();
        }
        catch (Exception ex)
        {
            // The exception is passed on after the rollback, so the dialog stays open with its
            // context undisposed.
            context.Database.CurrentTransaction.Rollback();
            throw ex;
        }
    }

    /// <summary>
    /// Disposes the shared context, closes the window, then marks the dialog as confirmed.
    /// </summary>
    private void CloseForm()
    {
        context.Dispose();
        CloseAction?.Invoke();
        DialogResult = true;
    }

    private bool ExecuteGenerateInvoice(WellaVoDbContext dbContext)
    {
        // Generation requires a selected recipient; otherwise only an alert is shown and false is
        // returned.
        if (!CareRecipientId.HasValue)
        {
            MessageService.ShowAlertMessage(careRecipientRequiredNotificationMessage);
            return false;
        }
        // Generate is given the shared context field and the services currently listed, so the
        // lines match what the user sees.
        invoceAndLines = InvoiceGenerator.Generate(CareRecipientId.Value, context, ServiceRenderedList.ToList());

        MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:InvoiceGenerated"));
        return true;

    }
    private void OnGenerateCommand()
    {
        DbWorkerLocker.LockAndExecute(ExecuteGenerateInvoice,context);
    }

    #endregion
}
}
