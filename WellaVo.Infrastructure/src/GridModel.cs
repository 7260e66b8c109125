/*
 * Base view model for forms built around an editable grid of LineVM rows. It keeps the selected
 * row and four commands (add, delete, move up, move down), each enabled only while a row is
 * selected. Setting SelectedItem re-evaluates all four commands so bound buttons enable and
 * disable with the selection. Subclasses supply the command bodies and InitModel. A grid
 * controller updates AddToolTip with the shortcut hint. UploadDocumentToDocuWare checks upload
 * permission and then runs the import and the database save inside a progress dialog, showing any
 * error in a message box.
 */
using System;
using System.Windows;
using WellaVo.Data;
using WellaVo.Data.Models;
using Microsoft.Practices.Prism.Commands;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    public abstract class GridModel<EditObject, Line, LineVM> : FormViewModelBase<EditObject>, ITableModel<Line, LineVM> where Line : class where LineVM : Line
    {
        private LineVM selectedItem;
        private bool calculable;
        private DelegateCommand addCommand;
        private DelegateCommand deleteCommand;
        private DelegateCommand upCommand;
        private DelegateCommand downCommand;
        /// <summary>
        /// A field initializer, so the title is looked up once per instance in the culture active
        /// at construction.
        /// </summary>
        private readonly String UploadDocumentTitle = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:UploadDocumentWindowTitle", null, null);

        /// <summary>
        /// Starts as the Ctrl+Ins hint; GridController.CheckToolTip replaces it depending on Shift.
        /// </summary>
        private String tooltip = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CtrlIns", null, null);

        public GridModel()
        {
            // The CanExecute lambdas read SelectedItem each time they are queried. The
            // SelectedItem setter raises CanExecuteChanged so bindings re-query them.
            AddCommand = new DelegateCommand(OnAddCommand, () => SelectedItem != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedItem != null);
            UpCommand = new DelegateCommand(OnUpCommand, () => SelectedItem != null);
            DownCommand = new DelegateCommand(OnDownCommand, () => SelectedItem != null);
        }

        public virtual bool Calculable
        {
            get
            {
                return calculable;
            }
            set
            {
                if (calculable == value) return;
                calculable = value;
                OnPropertyChanged("Calculable");
            }
        }

        /// <summary>
        /// Unlike the other properties, this setter raises no change notification, so a binding
        /// sees a new value only when it re-reads the property.
        /// </summary>
        public virtual String AddToolTip { get { return tooltip; } set { tooltip = value; } }

        public virtual LineVM SelectedItem
        {
            get { return selectedItem; }
            set
            {
                // The early return also skips the four CanExecuteChanged raises when the selection
                // is unchanged.
                if (Equals(selectedItem,value)) return;
                SetProperty(ref selectedItem, value, "SelectedItem");
                // Uses the backing fields set through the command properties. If a command
                // property is replaced, the new command is the one refreshed.
                this.addCommand.RaiseCanExecuteChanged();
                this.deleteCommand.RaiseCanExecuteChanged();
                this.upCommand.RaiseCanExecuteChanged();
                this.downCommand.RaiseCanExecuteChanged();
            }
        }

        public String Culture
        {
            get
            {
                // Read live from the thread's current culture on every get, with no change
                // notification.
                return System.Globalization.CultureInfo.CurrentCulture.Name;
            }
        }

        public DelegateCommand AddCommand
        {
            get { return addCommand; }
            set
            {
                if (Equals(addCommand, value)) return;
                addCommand = value;
                OnPropertyChanged("AddCommand");
            }
        }

        public DelegateCommand DeleteCommand
        {
            get { return deleteCommand; }
            set
            {
                if (Equals(deleteCommand, value)) return;
                deleteCommand = value;
                OnPropertyChanged("DeleteCommand");
            }
        }

        public DelegateCommand UpCommand
        {
            get { return upCommand; }
            set
            {
                if (Equals(upCommand, value)) return;
                upCommand = value;
                OnPropertyChanged("UpCommand");
            }
        }

        public DelegateCommand DownCommand
        {
            get { return downCommand; }
            set
            {
                if (Equals(downCommand, value)) return;
                downCommand = value;
                OnPropertyChanged("DownCommand");
            }
        }

        public abstract override void InitModel();

        protected abstract void OnAddCommand();
        protected abstract void OnDownCommand();
        protected abstract void OnUpCommand();
        protected abstract void OnDeleteCommand();

        protected virtual void UploadDocumentToDocuWare(
            int? receiptId, int documentId, IDocuWareDocument document, DocuwareFieldsType doucumentType, bool hasPaidStatus = false)
        {
            // The folder category is derived from the document type's integer value.
            var documentCategory = CategoryEnums.GetCategory(CategoryTypeEnum.DocuwareSearchFolder, (int)doucumentType);
            // Without upload permission, the method returns silently: no dialog, no import and no
            // save.
            if (!DocuwareConnectionHelper.HasPermissionOnUploadDocumentFileCabinetOrDialog(doucumentType, ValteMexSettings.DocuwareOrganisationName, DbContext))
            {
                return;
            }

            ProgressDialog.Execute(Application.Current.MainWindow, UploadDocumentTitle, () =>
            {
                try
                {
                    // Takes the localization engine's culture, not CurrentCulture as the Culture
                    // property does, and passes it to the import.
                    var culture = LocalizeDictionary.Instance.Culture.Name;

                    DocuWareImportFile.ImportDocumentWithReceiptToDocuWare(
                        receiptId, document, documentId, documentCategory, DbContext, ValteMexSettings.DocuwareOrganisationName, hasPaidStatus, culture);

                    // Reached only if the import did not throw, so a failed import leaves pending
                    // context changes unsaved here.
                    DbContext.SaveChanges();
                }
                catch (Exception ex)
                {
                    // The error box is marshalled to the UI thread, so it can be shown even if the
                    // dialog runs this work on another thread.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MessageService.MessageService.ShowErrorBox(ex);
                    });
                }
            }, "ValteMex");
        }
    }
}
