/*
 * Backs a dialog that turns a caregiver's finished, not yet credited services into a credit note
 * and saves it. LoadData fills the caregiver list and currency, CheckForMandatoryData queues
 * warnings about missing caregivers or number series, and CheckForNotifications shows them once on
 * the UI thread, so LoadData must run before the check. Selecting a caregiver loads that
 * caregiver's services and total and drops any note built earlier. The credit note command builds
 * the note in memory through the shared DbContext, and the OK command saves it with a series
 * number inside a retried transaction before closing the dialog.
 */
namespace WellaVo.ServicesDone
{
   using System;
   using System.Collections.Generic;
   using System.Collections.ObjectModel;
   using System.ComponentModel.Composition;
   using System.Data.Entity;
   using System.Linq;
   using System.Transactions;
   using System.Windows;
   using System.Windows.Threading;
   using WellaVo.Data.Models;
   using WellaVo.Data.NumberSeries;
   using Infrastructure;
   using Infrastructure.MessageService;
   using static Infrastructure.ResourceLoader.ResourceLoaderProvider;
   using Microsoft.Practices.Prism.Commands;
   using Microsoft.Practices.Prism.Mvvm;
   using WPFLocalizeExtension.Extensions;

   /// <summary>
   /// MEF creates a new instance for each import, so every dialog gets its own context, selection
   /// and pending note.
   /// </summary>
   [PartCreationPolicy(CreationPolicy.NonShared)]
   [Export]
   public class CreditNoteFormViewModel : BindableBase
   {
      /// <summary>
      /// Number series key, used both for the mandatory-data checks and for numbering the saved
      /// note, and formatted into the warning texts.
      /// </summary>
      private const string NrSeriesEntityName = "CreditNoteDraftNo";

      private string careGiverRequiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CareGiverRequiredNotificationMessage");
      private string numberSeriesHasExpiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NumberSeriesHasExpiredNotificationMessage");
      private string noOpenNumberSeries = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoOpenNumberSeries");

      private int? careGiverId;
      /// <summary>
      /// Header and lines of the note built by the credit note command; null means nothing has been
      /// built since the caregiver last changed, which both enables generation and makes saving a
      /// no-op.
      /// </summary>
      private Tuple<CreditNote, ObservableCollection<CreditNoteLine>> data;
      /// <summary>
      /// One context for the view model's lifetime; the note is built and saved through it, so
      /// generated entities stay tracked until the OK command saves them.
      /// </summary>
      private WellaVoDbContext dbContext;
      private bool dialogResult;
      private decimal total;
      private string currencyCode;
      private ObservableCollection<ServiceRendered> servicesRendered;
      private ObservableCollection<CareGiverDetail> careGiversList;
      private Action closeAction;
      private DelegateCommand okCommand;
      private DelegateCommand creditNoteCommand;
      private bool isNotificationShown;
      private ICollection<string> notificationMessages;

      public CreditNoteFormViewModel()
      {
         // CanExecute reads EnableGenerateButton, so each change to its inputs must be followed by
         // RaiseCanExecuteChanged for the button to refresh.
         this.CreditNoteCommand = new DelegateCommand(this.CreditNoteCommandExecute, () => this.EnableGenerateButton);
         this.OkCommand = new DelegateCommand(this.OkCommandExecute);
         this.DialogResult = false;
         this.DbContext = new WellaVoDbContext();
         this.NotificationMessages = new List<string>();
      }

      public WellaVoDbContext DbContext
      {
         get => dbContext;
         set
         {
            // Each setter skips equal values, so bindings are only notified on a real change.
            if (Equals(dbContext, value))
            {
               return;
            }

            dbContext = value;
            this.OnPropertyChanged("DbContext");
         }
      }

      public bool DialogResult
      {
         get => dialogResult;
         set
         {
            if (dialogResult == value)
            {
               return;
            }

            dialogResult = value;
            this.OnPropertyChanged("DialogResult");
         }
      }

      public decimal Total
      {
         get => total;
         set
         {
            if (EqualityComparer<decimal>.Default.Equals(total, value))
            {
               return;
            }

            total = value;
            this.OnPropertyChanged("Total");
         }
      }

      public string CurrencyCode
      {
         get => currencyCode;
         set
         {
            if (string.Equals(currencyCode, value, StringComparison.Ordinal))
            {
               return;
            }

            currencyCode = value;
            this.OnPropertyChanged("CurrencyCode");
         }
      }

      /// <summary>
      /// Returns an empty label until the setup resources have been loaded, rather than calling
      /// GetText too early.
      /// </summary>
      public string CareGiverText =>
         SetupTableResourceLoader.ResourcesLoaded ? SetupTableResourceLoader.GetText("CareGiver") : string.Empty;

      public string CareRecipientText =>
         SetupTableResourceLoader.ResourcesLoaded ? SetupTableResourceLoader.GetText("CareRecipient") : string.Empty;

      /// <summary>
      /// True only when a caregiver is selected, at least one service is loaded and no note has
      /// been built yet; after a successful generation data is set, so the button turns off until
      /// the caregiver changes.
      /// </summary>
      public bool EnableGenerateButton =>
         this.ServicesRendered != null && this.ServicesRendered.Count > 0 && this.data == null
            ? this.SelectedCareGiver != null
            : false;

      public bool IsCareGiverSelected => SelectedCareGiver != null;

      public int? SelectedCareGiver
      {
         get => this.careGiverId;
         set
         {
            if (this.SelectedCareGiver == value)
            {
               return;
            }

            this.SetProperty(ref this.careGiverId, value, "SelectedCareGiver");
            this.OnPropertyChanged(() => IsCareGiverSelected);

            // The selected id doubles as the social worker id filtering the services; clearing the
            // selection empties the list, and the total then falls to 0.
            if (value.HasValue)
            {
               this.LoadServicesRendered(value.Value);
            }
            else
            {
               ServicesRendered = null;
            }

            // Must follow the load, because the sum is taken over the newly loaded services.
            Total = GetTotalSum();
            // Discards a previously built, unsaved note so generation is allowed again for the new
            // caregiver.
            data = null;
            this.OnPropertyChanged(() => Total);
            this.OnPropertyChanged(() => ServicesRendered);
            // Needed because EnableGenerateButton depends on both the new services and the reset
            // data field.
            this.CreditNoteCommand.RaiseCanExecuteChanged();
            this.OnPropertyChanged("EnableGenerateButton");
            this.OnPropertyChanged("IsCareGiverSelected");
         }
      }

      public ObservableCollection<ServiceRendered> ServicesRendered
      {
         get => servicesRendered;
         set
         {
            if (Equals(servicesRendered, value))
            {
               return;
            }

            servicesRendered = value;
            this.OnPropertyChanged("EnableGenerateButton");
            this.OnPropertyChanged("ServicesRendered");
         }
      }

      public ObservableCollection<CareGiverDetail> CareGiversList
      {
         get => careGiversList;
         set
         {
            if (Equals(careGiversList, value))
            {
               return;
            }

            careGiversList = value;
            this.OnPropertyChanged("CareGiversList");
         }
      }

      public Action CloseAction
      {
         get => closeAction;
         set
         {
            if (Equals(closeAction, value))
            {
               return;
            }

            closeAction = value;
            this.OnPropertyChanged("CloseAction");
         }
      }

      public DelegateCommand OkCommand
      {
         get => okCommand;
         set
         {
            if (Equals(okCommand, value))
            {
               return;
            }

            okCommand = value;
            this.OnPropertyChanged("OkCommand");
         }
      }

      public DelegateCommand CreditNoteCommand
      {
         get => creditNoteCommand;
         set
         {
            if (Equals(creditNoteCommand, value))
            {
               return;
            }

            creditNoteCommand = value;
            this.OnPropertyChanged("CreditNoteCommand");
         }
      }

      public bool IsNotificationShown
      {
         get => isNotificationShown;
         set
         {
            if (isNotificationShown == value)
            {
               return;
            }

            isNotificationShown = value;
            this.OnPropertyChanged("IsNotificationShown");
         }
      }

      public ICollection<string> NotificationMessages
      {
         get => notificationMessages;
         set
         {
            if (Equals(notificationMessages, value))
            {
               return;
            }

            notificationMessages = value;
            this.OnPropertyChanged("NotificationMessages");
         }
      }

      public void LoadData()
      {
         // A short-lived context is used; the caregiver entities are copied out of its Local view
         // before it is disposed.
         using (WellaVoDbContext context = new WellaVoDbContext())
         {
            context.CareGiverDetail.Load();

            this.CareGiversList = new ObservableCollection<CareGiverDetail>(context.CareGiverDetail.Local);

            context.GetCurrentCompany();
            // The currency shown in the dialog is the master company's currency code.
            Currency companyCurrency = context.GetMasterCompanyCurrency();

            this.CurrencyCode = companyCurrency.Code;
         }
      }

      /// <summary>
      /// Reads CareGiversList, so LoadData must have run first; messages only pile up here and are
      /// shown by CheckForNotifications.
      /// </summary>
      public void CheckForMandatoryData()
      {
         if (!this.CareGiversList.Any())
         {
            this.NotificationMessages.Add(this.careGiverRequiredNotificationMessage);
         }

         using (WellaVoDbContext context = new WellaVoDbContext())
         {
            if (NumberSeriesDatabaseHelper.NumberSeriesHasExpired(context, NrSeriesEntityName))
            {
               this.NotificationMessages.Add(
                  string.Format(this.numberSeriesHasExpiredNotificationMessage, NrSeriesEntityName));
            }

            if (!NumberSeriesDatabaseHelper.HasOpenNumberSeries(context, NrSeriesEntityName))
            {
               this.NotificationMessages.Add(string.Format(this.noOpenNumberSeries, NrSeriesEntityName));
            }
         }
      }

      public void CheckForNotifications()
      {
         // Shows at most one batch per dialog: once shown, later calls do nothing even if new
         // messages were added.
         if (this.IsNotificationShown || !this.NotificationMessages.Any())
         {
            return;
         }

         // Queued on the WPF dispatcher so the notification is displayed on the UI thread after
         // the current work finishes.
         Application.Current.Dispatcher.BeginInvoke((Action)(() =>
         {
            NotificationService.ShowNotification(this.NotificationMessages, "NotificationInvalidData", "InvalidData");

            this.IsNotificationShown = true;

            // Cleared after display so the same messages are not handed over twice.
            this.NotificationMessages.Clear();
         }), DispatcherPriority.Normal);
      }

      public void CreditNoteCommandExecute()
      {
         // A note already built is reused, so repeated execution reports it again without
         // generating a second one.
         if (data == null)
         {
            data = CreditNoteGenerator.GenerateCreditNote(ServicesRendered, DbContext);
         }

         // No note is generated for a caregiver without a current finance record.
         if (data == null)
         {
            MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MissingCompanyFinanceDataInvoice"));
            return;
         }

         string fromCompanyName = DbContext.GetCurrentCompany().Name;
         // The customer is looked up by the selected caregiver id; if no company has that id, the
         // message shows an empty name.
         Company customer = DbContext.Company.Find(SelectedCareGiver.Value);
         string customerName = customer?.Name ?? string.Empty;

         MessageService.ShowAlertMessage(string.Format(
            LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CreditNoteHasBeenGenerated"),
            fromCompanyName, customerName));

         // Data is now set, so this turns the generate button off.
         this.CreditNoteCommand.RaiseCanExecuteChanged();
      }

      /// <summary>
      /// Loads services of one social worker that are finished and not yet linked to a credit note
      /// into a temporary context, then publishes them as a new collection.
      /// </summary>
      private void LoadServicesRendered(int socialWorkerId)
      {
         using (WellaVoDbContext dbContext = new WellaVoDbContext())
         {
            // With a period end date, only services ending before it qualify, for example an end
            // date of the 1st excludes a service ending on the 1st itself; without one, any
            // service with an end time qualifies.
            DateTime? periodEnd = PeriodServiceDoneHelper.GetPeriodEndDate(dbContext);
            if (periodEnd != null)
            {
               dbContext.ServiceRendered
                  .Include(x => x.MeasureUnit)
                  .Include(x => x.SocialWorker)
                  .Include(x => x.Client)
                  .Include(x => x.Service)
                  .Where(x => (x.SocialWorkerId == socialWorkerId) && (x.EndTime < periodEnd) && (x.CreditNoteId == null))
                  .Load();
            }
            else
            {
               dbContext.ServiceRendered
                  .Include(x => x.MeasureUnit)
                  .Include(x => x.SocialWorker)
                  .Include(x => x.Client)
                  .Include(x => x.Service)
                  .Where(x => (x.SocialWorkerId == socialWorkerId) && (x.EndTime != null) && (x.CreditNoteId == null))
                  .Load();
            }

            // Local holds only the entities loaded above, because this context is new and loads
            // nothing else.
            ServicesRendered = new ObservableCollection<ServiceRendered>(dbContext.ServiceRendered.Local);
            this.OnPropertyChanged(() => ServicesRendered);
         }
      }

      /// <summary>
      /// Persists the built note; without a built note it returns at once and the OK command just
      /// closes the dialog.
      /// </summary>
      private void SaveChanges()
      {
         if (data == null)
         {
            return;
         }

         bool retry = false;
         bool forceCreate = false;
         int maxRetries = 5;

         {
            // The header is added once, outside the loop, and every attempt saves that same
            // tracked entity.
            this.DbContext.CreditNote.Add(this.data.Item1);

            do
            {
               // Each attempt runs in its own transaction scope; leaving it without Complete, as
               // on an exception, rolls back the number, lines and service updates together.
               using (TransactionScope transaction = new TransactionScope())
               try
               {
                  // The number is fetched inside the transaction so a failed save does not commit
                  // a consumed number.
                  data.Item1.No =
                     NumberSeriesDatabaseHelper.GetNumberSeries(true, forceCreate, this.DbContext,
                        NrSeriesEntityName, true);

                  this.DbContext.CreditNoteLine.AddRange(data.Item2);

                  this.DbContext.SaveChanges();

                  // The database key exists only after SaveChanges; it is then written to the
                  // credited services so they drop out of later loads.
                  int creditNoteId = data.Item1.Id;

                  if (creditNoteId > 0)
                  {
                     creditNoteId = CreditNoteGenerator.UpdateCreditNoteIds(creditNoteId, this.DbContext, ServicesRendered);
                  }

                  transaction.Complete();
                  // A saved note tells the caller to reload the services list.
                  this.DialogResult = true;

                  retry = false;
               }
               catch
               {
                  // After a failure the next attempt forces a new number series; up to 5 attempts
                  // are made, after which the exception is passed on and nothing commits.
                  forceCreate = retry = true;

                  maxRetries--;
                  if (maxRetries <= 0)
                  {
                     throw;
                  }
               }
            }
            while (retry && maxRetries > 0);
         }
      }

      /// <summary>
      /// Adds SumSellPrice over the loaded services, for example 10.50 and 4.25 give 14.75; no list
      /// gives 0.
      /// </summary>
      private decimal GetTotalSum()
      {
         if (this.ServicesRendered == null)
         {
            return 0;
         }

         decimal totalSum = 0;
         foreach (ServiceRendered serviceRendered in this.ServicesRendered)
         {
            totalSum += serviceRendered.SumSellPrice;
         }

         return totalSum;
      }

      private void OkCommandExecute()
      {
         // Saves before closing; the dialog stays open and shows the error when every save attempt failed.
         try
         {
            this.SaveChanges();
         }
         catch (Exception ex)
         {
            MessageService.ShowAlertMessage(ex.Message);
            return;
         }
         // The window supplies CloseAction; without one the dialog stays open even after a
         // successful save.
         if (this.CloseAction != null)
         {
            this.CloseAction();
         }
      }
   }
}
