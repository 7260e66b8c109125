/*
 * Base view model for a form that edits one entity of type T. It holds the object being edited, a
 * shared Entity Framework context, the current data action, and the error and notification state
 * the form binds to. The save command checks IsModelValid, commits the context through
 * SaveChanges, and publishes a close request only when no error was set. A failed save passes the
 * changed tracked entities to ErrorLogger and turns concurrency and SQL errors into a localized
 * alert; other exceptions are rethrown. Cancelling rolls back EditObject's tracked entry according
 * to DataAction, optionally copying values back from RestoreObject first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Validation;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DocuWare.Platform.ServerClient;
using WellaVo.Data;
using WellaVo.Data.DatabaseUtilities;
using WellaVo.Data.Models;
using WellaVo.Infrastructure.MessageService;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.ServiceLocation;
using Omu.ValueInjecter;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;


namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Derived forms supply InitModel and may override validation, cancelling and change detection;
    /// DbContext must be assigned before saving, cancelling or reading validation results.
    /// </summary>
    public abstract  class FormViewModelBase<T> : BindableBase
    {
        #region Fields

        /// <summary>
        /// Snapshot of the edited values that CancelDetailChanges copies back into EditObject when
        /// UseRestoreObject is true.
        /// </summary>
        private T restoreObject;
        private bool useRestoreObject;
        private string historyButtonText;
        private string translateButtonText;
        private object[] parameters;
        private bool isDetail;
        private bool hasError;
        private string errorMessageText;
        private object returnValue;
        private bool canSave;
        private bool dialogResult;
        private T editObject;
        private WellaVo.Infrastructure.DataAction dataAction;
        private ICommand saveCommand;
        private ICommand translateCommand;
        private WellaVoDbContext dbContext;
        private bool isAllChecked;
        private int editObjectId;
        private bool isNotificationShown;
        private ICollection<string> notificationMessages;

        #endregion

        #region Properties

        public T RestoreObject
        {
            get { return restoreObject; }
            set
            {
                if (Equals(restoreObject, value))
                    return;
                restoreObject = value;
                OnPropertyChanged(() => RestoreObject);
            }
        }

        public bool UseRestoreObject
        {
            get { return useRestoreObject; }
            set
            {
                if (useRestoreObject == value)
                    return;
                useRestoreObject = value;
                OnPropertyChanged(() => UseRestoreObject);
            }
        }

        /// <summary>
        /// Public field, not a property, so assigning it raises no change notification; by default
        /// it returns false for any input.
        /// </summary>
        public Predicate<bool> DisableSave = e => false;
        #endregion

        #region Constructors

        /// <summary>
        /// The notification list starts empty rather than null, because CheckForNotifications calls
        /// Any on it without a null check.
        /// </summary>
        public FormViewModelBase()
        {
            IsDetail = false;
            SaveCommand = new DelegateCommand(SaveCommandExecute);
            HistoryButtonText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:History");
            TranslateButtonText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Translate");
            TranslateCommand = new DelegateCommand(TranslateCommandExecute);
            NotificationMessages = new List<string>();
        }
        public string HistoryButtonText
        {
            get { return historyButtonText; }
            set
            {
                if (string.Equals(historyButtonText, value, StringComparison.Ordinal))
                    return;
                historyButtonText = value;
                OnPropertyChanged(() => HistoryButtonText);
            }
        }
        public string TranslateButtonText
        {
            get { return translateButtonText; }
            set
            {
                if (string.Equals(translateButtonText, value, StringComparison.Ordinal))
                    return;
                translateButtonText = value;
                OnPropertyChanged(() => TranslateButtonText);
            }
        }
        public object[] Parameters
        {
            get { return parameters; }
            set
            {
                if (Equals(parameters, value))
                    return;
                parameters = value;
                OnPropertyChanged(() => Parameters);
            }
        }

        public bool IsDetail
        {
            get { return isDetail; }
            set
            {
                if (isDetail == value)
                    return;
                isDetail = value;
                OnPropertyChanged(() => IsDetail);
            }
        }

        public bool HasError
        {
            get { return hasError; }
            set
            {
                if (hasError == value)
                    return;
                hasError = value;
                OnPropertyChanged(() => HasError);
            }
        }

        public string ErrorMessageText
        {
            get { return errorMessageText; }
            set
            {
                if (string.Equals(errorMessageText, value, StringComparison.Ordinal))
                    return;
                errorMessageText = value;
                OnPropertyChanged(() => ErrorMessageText);
            }
        }
        public object ReturnValue
        {
            get { return returnValue; }
            set
            {
                if (Equals(returnValue, value))
                    return;
                returnValue = value;
                OnPropertyChanged(() => ReturnValue);
            }
        }

        /// <summary>
        /// Computed from DataAction and has no setter, so the DataAction setter raises its change
        /// notification.
        /// </summary>
        public bool ShowDeleteMessage
        {
            get { return DataAction == DataAction.Delete; }
        }

        public bool DialogResult
        {
            get { return dialogResult; }
            set
            {
                if (dialogResult == value)
                    return;
                dialogResult = value;
                OnPropertyChanged(() => DialogResult);
            }
        }

        public T EditObject
        {
            get { return editObject; }
            set
            {
                if (Equals(editObject, value))
                    return;
                editObject = value;
                OnPropertyChanged(() => EditObject);
            }
        }

        public WellaVo.Infrastructure.DataAction DataAction
        {
            get { return dataAction; }
            set
            {
                if (dataAction == value)
                    return;
                dataAction = value;
                // ShowDeleteMessage and IsReadOnly are derived from DataAction, so bindings to
                // them refresh only because these notifications are raised here.
                OnPropertyChanged(()=>ShowDeleteMessage);
                OnPropertyChanged(()=>IsReadOnly);
                OnPropertyChanged(() => DataAction);
            }
        }

        /// <summary>
        /// Read-only only in View mode; Add, Update and Delete all leave the form editable unless a
        /// subclass overrides this.
        /// </summary>
        public virtual bool IsReadOnly
        {
            get { return DataAction == DataAction.View; }
        }

        public ICommand SaveCommand
        {
            get { return saveCommand; }
            protected set
            {
                if (Equals(saveCommand, value))
                    return;
                saveCommand = value;
                OnPropertyChanged(() => SaveCommand);
            }
        }

        public ICommand TranslateCommand
        {
            get { return translateCommand; }
            protected set
            {
                if (Equals(translateCommand, value))
                    return;
                translateCommand = value;
                OnPropertyChanged(() => TranslateCommand);
            }
        }

        /// <summary>
        /// SaveChanges, CancelDetailChanges and GetNotificationErrorMessage use this context
        /// without a null check, whereas HasChanges returns false when it is null.
        /// </summary>
        public WellaVoDbContext DbContext
        {
            get { return dbContext; }
            set
            {
                if (Equals(dbContext, value))
                    return;
                dbContext = value;
                OnPropertyChanged(() => this.DbContext);
            }
        }

        public virtual bool IsAllChecked
        {
            get { return isAllChecked; }
            set
            {
                if (isAllChecked == value)
                    return;
                isAllChecked = value;
                OnPropertyChanged(()=>IsAllChecked);
            }
        }

        public int EditObjectId
        {
            get { return editObjectId; }
            set
            {
                if (editObjectId == value)
                    return;
                editObjectId = value;
                OnPropertyChanged(()=>EditObjectId);
            }
        }

        /// <summary>
        /// Once true, CheckForNotifications shows nothing more; nothing in this class sets it back
        /// to false.
        /// </summary>
        protected virtual bool IsNotificationShown
        {
            get { return isNotificationShown; }
            set
            {
                if (isNotificationShown == value)
                    return;
                isNotificationShown = value;
                OnPropertyChanged(()=>IsNotificationShown);
            }
        }

        protected virtual ICollection<string> NotificationMessages
        {
            get { return notificationMessages; }
            set
            {
                if (Equals(notificationMessages, value))
                    return;
                notificationMessages = value;
                OnPropertyChanged(() => NotificationMessages);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called by the form's controller to load EditObject and related data; RefreshAll is meant
        /// to follow it.
        /// </summary>
        public abstract void InitModel();

        /// <summary>
        /// On success DialogResult becomes true and any earlier error is cleared, which is what
        /// SaveCommandExecute checks before closing the window.
        /// </summary>
        public virtual void SaveChanges()
        {
            try
            {
                DbContext.SaveChanges();
                DialogResult = true;
                HasError = false;
                ErrorMessageText = null;
            }
            catch (Exception e)
            {
                // Logging runs first, while the change tracker still holds the entries whose save
                // failed.
                this.PersistDatabaseError(e);
                HasError = true;
                DialogResult = false;
                ErrorMessageText = ParseDatabaseException(e);
                // Exceptions that ParseDatabaseException does not recognise are rethrown with
                // their original stack after logging, so HasError is already true when the caller
                // receives them.
                if (string.IsNullOrWhiteSpace(ErrorMessageText))
                {
                    throw;
                }
                MessageService.MessageService.ShowAlertMessage(ErrorMessageText);
            }
        }

        /// <summary>
        /// Collects only tracked entities derived from EntityBase that are Added, Deleted or
        /// Modified; unchanged entries and other entity types are left out of the error log.
        /// </summary>
        private void PersistDatabaseError(Exception e)
        {
            var changedObjects = new List<EntityBase>();
            foreach (var entry in DbContext.ChangeTracker.Entries())
            {
                var entity = entry.Entity as EntityBase;
                if (entity == null)
                    continue;

                switch (entry.State)
                {
                    case EntityState.Added:
                    case EntityState.Deleted:
                    case EntityState.Modified:
                        changedObjects.Add(entity);
                        break;
                }
            }
            ErrorLogger.PersistError(e,changedObjects);
        }

        public virtual void CancelChanges()
        {
            CancelDetailChanges();
        }

        /// <summary>
        /// Empty hook for derived forms; nothing in this class calls it.
        /// </summary>
        public virtual void CheckForMandatoryData()
        {
        }

        /// <summary>
        /// The form binds to its view model when MEF builds it, before FormController has set it
        /// up; after InitModel every binding reads its value again.
        /// </summary>
        public void RefreshAll()
        {
            // An empty property name tells WPF that every property on this object changed.
            OnPropertyChanged(string.Empty);
        }

       /// <summary>
       /// Returns early once a notification has been shown or when nothing is queued. The display
       /// is posted to the dispatcher, and the list is cleared inside that posted action, so
       /// messages added before it runs are shown in the same notification.
       /// </summary>
       public virtual void CheckForNotifications()
        {
            if (IsNotificationShown || !NotificationMessages.Any())
                return;
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                NotificationService.ShowNotification(NotificationMessages, "NotificationInvalidData", "InvalidData");
                IsNotificationShown = true;
                NotificationMessages.Clear();
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// Validates EditObject's entry and uses each error's ErrorMessage as a resource key. For
        /// example, errors "Name" and "Code" produce the localized RequiredFields text, then " - ",
        /// then the localized Name and Code joined by ", ". Returns an empty string when there are
        /// no errors.
        /// </summary>
        public virtual string GetNotificationErrorMessage()
        {
            var validationResult = DbContext.Entry((object)EditObject).GetValidationResult();
            if(validationResult.ValidationErrors.Count == 0)
                return string.Empty;
            var errorList = new List<DbValidationError>(validationResult.ValidationErrors);
            var errorBuilder = new StringBuilder();
            errorBuilder.Append(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:RequiredFields")).Append(" - ");
            for (var i = 0; i < errorList.Count; i++)
            {
                errorBuilder.Append(LocExtension.GetLocalizedValue<string>(string.Format("WellaVo.Resources:Strings:{0}", errorList[i].ErrorMessage)));
                // The comma goes only between items, so the last error gets no trailing separator.
                if (i < errorList.Count - 1)
                    errorBuilder.Append(", ");
            }

            return errorBuilder.ToString();
        }

        /// <summary>
        /// Does nothing when EditObject is null; otherwise it reverts only the entry of EditObject,
        /// not other entities tracked by the context.
        /// </summary>
        protected virtual void CancelDetailChanges()
        { 
            if (EditObject == null)
                return;
            var entry = DbContext.Entry((object)EditObject);
          if(entry ==null)
                return;
            // Values are copied back before the state switch; in that case a Modified entry stays
            // Modified, because the Update branch below requires UseRestoreObject to be false.
            if (UseRestoreObject)
            {
                EditObject.InjectFrom(RestoreObject);     
            }

            // Only a state that matches the current action is reverted: a new object is detached
            // so a later save won't insert it, and a pending delete becomes Unchanged. Any other
            // pairing keeps its state.
            switch (entry.State)
            {
                case EntityState.Added:
                    if (DataAction == DataAction.Add)
                    {
                        entry.State = EntityState.Detached;
                    }
                    break;
                case EntityState.Deleted:
                    if (DataAction == DataAction.Delete)
                    {
                        entry.State = EntityState.Unchanged;
                    }
                        break;
                case EntityState.Modified:
                    if (DataAction == DataAction.Update && !UseRestoreObject)
                    {
                        entry.State = EntityState.Unchanged;
                    }
                    break;
            }
        }

        /// <summary>
        /// Validation runs before anything is saved, and the window closes only when SaveChanges
        /// leaves HasError false; an exception rethrown by SaveChanges skips the close.
        /// </summary>
        protected virtual void SaveCommandExecute()
        {
            if (!IsModelValid())
                return;
            SaveChanges();
            if (HasError)
                return;
            CallCloseWindow();
        }

        protected void CallCloseWindow()
        {
            // The view model itself is the event payload; whoever subscribes to
            // FormCloseRequestEvent<T> is responsible for closing the window.
            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<FormCloseRequestEvent<T>>().Publish(this);
        }

        /// <summary>
        /// Default accepts every model; derived forms override it to block SaveCommandExecute.
        /// </summary>
        protected virtual bool IsModelValid()
        {
            return true;
        }


        /// <summary>
        /// Works on whichever TextBox has keyboard focus and appends the translation to its
        /// existing text instead of replacing it; if the focused element is not a TextBox, nothing
        /// happens.
        /// </summary>
        private void TranslateCommandExecute()
        {
            var t = Keyboard.FocusedElement as TextBox;
            if (t == null)
                return;
            var trans = TranslationService.Translate(t.Text);
            t.Text = t.Text + trans;
        }

        /// <summary>
        /// Add mode always counts as changed, while Delete mode or a missing context counts as
        /// unchanged. Otherwise the result depends on the state of the tracked entry whose entity
        /// is EditObject.
        /// </summary>
        public virtual bool HasChanges()
        {
            if (DataAction == DataAction.Add)
                return true;
            if (DataAction == DataAction.Delete || DbContext == null) return false;

            foreach (var item in DbContext.ChangeTracker.Entries())
            {
                // If EditObject does not derive from EntityBase, the cast yields null, no entry
                // matches, and the method returns false.
                if (item.Entity != (EditObject as EntityBase))
                    continue;

                return item.State == EntityState.Modified || item.State == EntityState.Added || item.State == EntityState.Deleted;
            }

            return false;
        }

        /// <summary>
        /// Runs the index-data import under a progress dialog on the context passed in, and saves
        /// that context only when the import changed something.
        /// </summary>
        protected virtual void UploadIndexData(DocuwareFieldsType type, IDocuWareDocument editObject, WellaVoDbContext context)
        {
            ProgressDialog.Execute(Application.Current.MainWindow, ResourceService.GetTextResource("UploadIndexData"), () =>
            {
                try
                {
                    // The import receives the culture name of the localization engine, so it
                    // follows the UI language at the time of the call.
                    var currentLanguage = LocalizeDictionary.Instance.Culture.Name;
                    DocuWareImportFile.ImportIndexData(type, editObject, context, currentLanguage);
                    if (context.ChangeTracker.HasChanges())
                    {
                        context.SaveChanges();
                    }
                }
                catch (Exception e)
                {
                    // The error box is shown through the application dispatcher, so it reaches the
                    // UI thread whichever thread runs the action; the exception is not rethrown.
                    Application.Current.Dispatcher.Invoke(() => MessageService.MessageService.ShowErrorBox(e));
                }
            }, "ValteMex");

        }

        /// <summary>
        /// Uses its own short-lived context, disposed after the status update, so it neither reads
        /// nor changes the form's DbContext.
        /// </summary>
        protected virtual void SetDeletedStatus(DocuwareFieldsType type, IDocuWareDocument editObject)
        {
            ProgressDialog.Execute(Application.Current.MainWindow, ResourceService.GetTextResource("UpdateDeletedStatus"), () =>
            {
                try
                {
                    using (var context = new WellaVoDbContext())
                    {
                        DocuWareStatusHelper.SetStatus(editObject, context, null, ValteMexSettings.DocuwareOrganisationName, StatusValueType.Deleted, type);
                    }
                }
                catch (Exception e)
                {
                    Application.Current.Dispatcher.Invoke(() => MessageService.MessageService.ShowErrorBox(e));
                }
            }, "ValteMex");
        }

        /// <summary>
        /// Returns null for a null exception and for anything other than an optimistic concurrency
        /// error or a SqlException, which makes SaveChanges rethrow. The innermost exception is
        /// inspected because Entity Framework wraps SQL errors.
        /// </summary>
        private string ParseDatabaseException(Exception e)
        {
            if (e == null)
                return null;
            var baseException = e.GetBaseException();
            if (!(baseException is OptimisticConcurrencyException) && !(baseException is SqlException))
                return null;

            var baseExpectionMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SaveChangedErrorMessage");
            var errorText = baseException.Message;
            // For duplicate-key messages, the text between the first '(' and the next ')' is shown
            // in the localized template; for a message ending "The duplicate key value is (ABC).",
            // the inserted value is ABC. If either parenthesis is missing, the generic save error
            // is returned.
            if (errorText.StartsWith("Cannot insert duplicate key row in object", StringComparison.OrdinalIgnoreCase)
                || errorText.StartsWith("Violation of UNIQUE KEY constraint", StringComparison.OrdinalIgnoreCase))
            {
                var indexOfStart = errorText.IndexOf('(');
                var indexOfEnd = errorText.IndexOf(')');
                if (indexOfStart != -1 && indexOfEnd != -1)
                {
                    errorText = errorText.Substring(indexOfStart + 1, indexOfEnd - indexOfStart - 1);
                    baseExpectionMessage = string.Format(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DuplicateKeyDataBaseError"), errorText);
                }
            }
            return baseExpectionMessage;
        }
        #endregion
    }
}
