/*
 * Drives a dialog that imports spreadsheet rows using a saved column-mapping template. InitModel
 * reads the template type, and an optional company kind, from Parameters. It loads that type's
 * mapping constants, links and templates into the context's Local caches and extends the header
 * text. Choosing a template rebuilds one link view model per constant from those cached links and
 * enables the file-open command. SaveCommandExecute validates and then calls SaveChanges, which
 * asks the user to confirm, picks a processor by template type and runs it inside a progress
 * dialog. The processor kept in importProcessing then supplies the skipped-row, duplicate and
 * error report shown before the grid reload event and the window close.
 */
using DocuWare.Platform.ServerClient;
using WellaVo.Data.DatabaseUtilities;
using WellaVo.Data.Models;
using WellaVo.Infrastructure.ResourceLoader;
using Microsoft.Practices.Prism.Commands;
using Newtonsoft.Json;
using Telerik.Windows.Documents.Spreadsheet.Model;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using WellaVo.Infrastructure.Converters;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// NonShared makes MEF build a fresh instance for every import, so each dialog has its own
    /// selection, importProcessing and error state.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class ImportFileFormViewModel : ImportTemplateBase, IDataErrorInfo
    {
        /// <summary>
        /// Set by the progress-dialog work only after a successful import, and read by
        /// SaveCommandExecute once SaveChanges returns. Null means there is nothing to report, and
        /// it is reset before the window closes.
        /// </summary>
        private ImportProcessingBase importProcessing;

        #region Constructor and Properties

        /// <summary>
        /// These messages are resolved once, when the instance is created, so a later culture
        /// change does not alter them.
        /// </summary>
        private string importData = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ImportData");
        private string importPromptMessage =
            LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ImportPromptMessage");

        private string wrongFormulaMessage =
            LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:WrongFormulaMessage");

        /// <summary>
        /// Used as a format string: {0} receives the company kind text in SaveChanges.
        /// </summary>
        private string warningImportCompanyMessage =
            LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:WarningImportCompanyMessage");

        /// <summary>
        /// Returned by the IDataErrorInfo indexer while no template is selected.
        /// </summary>
        private string errorSelectedTemplate =
            LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SelectedTemplateMessage");

        /// <summary>
        /// Printed before the comma-separated numbers of skipped rows in ProcessMessages.
        /// </summary>
        private string wrongDataMessage =
            LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ImportWrongDataMessage");

        /// <summary>
        /// Printed before the list of duplicates, one "key: value" per line, in ProcessMessages.
        /// </summary>
        private string duplicatedgDataMessage =
            LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ImportDuplicatedMessage");

        /// <summary>
        /// Taken from Parameters[0] in InitModel. It filters every load query and decides both the
        /// confirmation prompt and the processor class in SaveChanges.
        /// </summary>
        private int templateTypeId;


        public ImportFileFormViewModel()
        {

            FormHeaderText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ImportFile");
            ExcelColumnContantLinks = new ObservableCollection<ExcelImportLinkVM>();

            // The command can run only while a template is selected; the SelectedTemplate setter
            // calls RaiseCanExecuteChanged so the file-open button is re-evaluated.
            FileOpenCommand = new DelegateCommand(OnFileOpenCommand, () => SelectedTemplate != null);

            OnPropertyChanged("FormHeaderText");
            // Uses the culture's list separator, for example "," under en-US and ";" under many
            // European cultures.
            Separator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        }


        private ExcelImportTemplate selecteTemplate;

        public ExcelImportTemplate SelectedTemplate
        {
            get => selecteTemplate;
            set
            {
                if (Equals(selecteTemplate, value)) return;
                SetProperty(ref selecteTemplate, value);
                // EditObject is pointed at the chosen template so the base class works on it. The
                // link rows are then rebuilt, and this must happen after InitModel has set
                // AllConstantRows. Finally the command is re-queried and "Item" is announced so
                // indexer-based validation can refresh.
                EditObject = value;
                LoadExcelColumnConstatntLinksFromDatabase();
                FileOpenCommand.RaiseCanExecuteChanged();
                OnPropertyChanged("Item");
            }
        }

        /// <summary>
        /// Always null, so there is no object-level error; only the per-property indexer reports
        /// problems.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        #endregion

        #region Company import

        /// <summary>
        /// Name of the company kind. It is set in InitModel and, if still empty, filled in
        /// SaveChanges from the template's type before being placed into the warning message.
        /// </summary>
        private string companyTypeLocalizedText;
        /// <summary>
        /// Only if importing company
        /// </summary>
        public ImportCompanyTypeEnum? ImportCompanyType
        {
            get => importCompanyType;
            set
            {
                if (Equals(importCompanyType, value)) return;
                importCompanyType = value;
                OnPropertyChanged("ImportCompanyType");
            }
        }

        #endregion


        #region IDataErrorInfo

        public string this[string columnName]
        {
            get
            {
                // Only SelectedTemplate is validated: its error text is returned while it is null,
                // and every other column name yields null, meaning valid.
                if ((columnName == "SelectedTemplate") && (SelectedTemplate == null))
                {
                    return errorSelectedTemplate;
                }

                return null;
            }
        }
        #endregion


        #region IImportTemplateBase

        private ImportCompanyTypeEnum? importCompanyType;
        private ObservableCollection<ExcelImportTemplate> importTemplates;

        public ObservableCollection<ExcelImportTemplate> ImportTemplates
        {
            get => importTemplates;
            set
            {
                if (Equals(importTemplates, value)) return;
                importTemplates = value;
                OnPropertyChanged("ImportTemplates");
            }
        }

        public override void InitModel()
        {
            // Parameters[0] must be a boxed int or the cast throws. A second parameter counts only
            // if it is an ImportCompanyTypeEnum.
            templateTypeId = (int)Parameters[0];
            if (Parameters.Length > 1 && Parameters[1] is ImportCompanyTypeEnum)
            {
                ImportCompanyType = (ImportCompanyTypeEnum)Parameters[1];
            }

            //load template types
            TemplateTypes = EnumConstants.TemplateTypes;

            //get company import type direction
            if (ImportCompanyType != null)
            {
                string localizationIdentifier;
                // Each case appends a space and the kind name to the header, so header H with
                // CareGiver becomes "H " plus the CareGiver text. CareGiver and CareRecipient come
                // from the setup-table resource loader, the others from the string resources, and
                // any unlisted value leaves the header unchanged.
                switch (ImportCompanyType.Value)
                {
                    case ImportCompanyTypeEnum.Company:
                        companyTypeLocalizedText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Company");
                        localizationIdentifier = string.Format("{0} {1}", FormHeaderText, companyTypeLocalizedText);
                        FormHeaderText = localizationIdentifier;
                        break;
                    case ImportCompanyTypeEnum.CareGiver:
                        companyTypeLocalizedText = ResourceLoaderProvider.SetupTableResourceLoader.GetText("CareGiver");
                        localizationIdentifier = string.Format("{0} {1}", FormHeaderText, companyTypeLocalizedText);
                        FormHeaderText = localizationIdentifier;
                        break;
                    case ImportCompanyTypeEnum.CareRecipient:
                        companyTypeLocalizedText = ResourceLoaderProvider.SetupTableResourceLoader.GetText("CareRecipient");
                        localizationIdentifier = string.Format("{0} {1}", FormHeaderText, companyTypeLocalizedText);
                        FormHeaderText = localizationIdentifier;
                        break;
                    case ImportCompanyTypeEnum.Supplier:
                        companyTypeLocalizedText = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Organisation");
                        localizationIdentifier = string.Format("{0} {1}", FormHeaderText, companyTypeLocalizedText);
                        FormHeaderText = localizationIdentifier;
                        break;
                }
            }

            // load dictionaries
            DbContext.ExcelImportMappingConstant.Where(x => x.TypeId == templateTypeId).Load();

            // load from database and bind it to dlog fields
            DbContext.ExcelImportLink.Where(x => x.ImportTemplate.TemplateTypeId == templateTypeId).Load();
            DbContext.ExcelImportTemplate.Where(x => x.TemplateTypeId == templateTypeId).Load();
            // Binding to Local means templates added to or removed from this context later appear
            // in the list without another query.
            ImportTemplates = DbContext.ExcelImportTemplate.Local;

            // load constat columns, must be after templates are loaded, becouse it uses Local list from ExcelImportLink list
            AllConstantRows = DbContext.ExcelImportMappingConstant.Local;

            ImportProcessingCompany.GetPropertyInfoByTemplateType(templateTypeId, AllConstantRows);
        }

        public override void SaveChanges()
        {
            ImportBehavior behaviour;
            Exception error = null;


            // Goods imports ask Yes/No/Cancel: Yes gives OverrideAll, No gives OverridePrices, and
            // Cancel or closing the box returns with nothing imported.
            if (templateTypeId == EnumConstants.GoodsTemplateType.Id) //if we are dealing with goods(price_list)
            {
                var result = MessageBox.Show(importPromptMessage, FormHeaderText, MessageBoxButton.YesNoCancel);
                if (result == MessageBoxResult.Yes || result == MessageBoxResult.No)
                {
                    behaviour = ImportBehavior.OverridePrices;

                    if (result == MessageBoxResult.Yes)
                    {
                        behaviour = ImportBehavior.OverrideAll;
                    }
                }
                else
                {
                    return;
                }
            }
            else //others are companies
            {
                // typeText is derived from the template's type by the localizing converter and
                // used only when InitModel set no company text. A null SelectedTemplate here would
                // throw, which IsModelValid and the indexer guard against.
                var converter = new CategoryToLocalizeConverter();
                var typeText = converter.Convert(SelectedTemplate.TemplateType, typeof(ErrorType), null, null) as string;

                if (string.IsNullOrEmpty(companyTypeLocalizedText))
                {
                    companyTypeLocalizedText = typeText;
                }

                var result = MessageBox.Show(string.Format(warningImportCompanyMessage, companyTypeLocalizedText), FormHeaderText, MessageBoxButton.OKCancel);
                // Any answer other than OK aborts before the file is touched; confirmed
                // company-side imports always use OverridePrices.
                if (result != MessageBoxResult.OK)
                {
                    return;
                }

                behaviour = ImportBehavior.OverridePrices;
            }

            new ProgressDialogSettings(true, false, true);
            // The import runs in the progress dialog's delegate, owned by the application's first
            // window. Exceptions are caught inside it, and SaveCommandExecute reads HasError and
            // importProcessing as soon as this call returns.
            ProgressDialog.Execute(Application.Current.Windows[0], FormHeaderText, () =>
            {
                try
                {
                    // With no file, or a used range of one row or fewer, the work ends quietly:
                    // importProcessing stays null and SaveCommandExecute just closes the window.
                    if (ExcelFileContent == null || ExcelFileContent.ActiveWorksheet.UsedCellRange.RowCount <= 1)
                    {
                        return;
                    }

                    ImportProcessingBase import = null;
                    var sheet = ExcelFileContent.ActiveWorksheet;

                    // Parameters to pass to DB level
                    var parameters = new ImportProcessingParameter
                    {
                        Template = SelectedTemplate,
                        AllColumnConstants = ExcelColumnContantLinks,
                        WellaVoContext = DbContext,
                        Sheet = sheet,
                        ImportBehavior = behaviour,
                    };

                    if (templateTypeId == EnumConstants.GoodsTemplateType.Id)
                    {
                        import = new ImportProcessingPriceList();
                    }
                    else if (templateTypeId == EnumConstants.CompanyTemplateType.Id)
                    {
                        import = new ImportProcessingCompany();
                        // Company imports default to the Company kind when InitModel received no
                        // kind parameter.
                        parameters.CompanyImportTemplate = ImportCompanyType ?? ImportCompanyTypeEnum.Company;
                    }
                    else if (templateTypeId == EnumConstants.PaymentTemplateType.Id)
                    {
                        import = new PaymentsImportProcessing();
                    }
                    else if (templateTypeId == EnumConstants.AdditionalContactTemplateType.Id)
                    {
                        import = new ImportProcessingCompanyContactAndAddress();
                    }

                    // A template type with no matching processor imports nothing and reports
                    // nothing.
                    if (import == null)
                    {
                        return;
                    }

                    import.ImportData(parameters);

                    // After company import, upload it to docuware for saving all added files
                    if (templateTypeId == EnumConstants.CompanyTemplateType.Id)
                    {
                        // New companies are captured while their Id is still 0; after
                        // DbContext.SaveChanges they receive keys, and this filter could no longer
                        // tell them apart.
                        var listImportedCompanies = DbContext.Company.Local.Where(x => x.Id == 0).ToList();
                        DbContext.SaveChanges();
                        if (listImportedCompanies != null && listImportedCompanies.Count > 0)
                        {
                            var language = LocalizeDictionary.Instance.Culture.Name;
                            foreach (var companyData in listImportedCompanies)
                            {
                                // A failed upload for one company is logged with its JSON form and
                                // the loop continues. The rows already saved stay saved.
                                try
                                {
                                    DocuWareImportFile.ImportIndexData(DocuwareFieldsType.Companies, companyData, DbContext, language);
                                }
                                catch (Exception ex)
                                {
                                    string objectData = JsonConvert.SerializeObject(companyData);
                                    ErrorLogger.PersistError(ex, objectData); // persist the error
                                }
                            }
                        }
                    }
                    else
                    {
                        // Non-company imports save only when the change tracker reports pending
                        // changes.
                        if (DbContext.ChangeTracker.HasChanges())
                        {
                            DbContext.SaveChanges();
                        }
                    }

                    // Success clears the error state and hands the processor to SaveCommandExecute
                    // for its report.
                    DialogResult = true;

                    HasError = false;
                    ErrorMessageText = null;

                    importProcessing = import;
                }
                catch (Exception ex)
                {
                    // The error box is posted to the application dispatcher so it is shown on the
                    // UI thread. HasError makes SaveCommandExecute skip the report and keep the
                    // window open.
                    Application.Current.Dispatcher.BeginInvoke(new Action(
                        () => MessageService.MessageService.ShowErrorBox(ex)));
                    HasError = true;
                    error = ex;
                }
            }, "ValteMex");
        }

        protected override void SaveCommandExecute()
        {
            if (!IsModelValid())
                return;

            SaveChanges();

            if (HasError) return;

            if (importProcessing != null)
            {
                // An empty string means there were no skipped rows, duplicates or errors, so no
                // message box is shown.
                var processMessages = ProcessMessages(importProcessing);
                if (processMessages.Length > 0)
                {
                    MessageService.MessageService.ShowImportErrors(processMessages);
                }

                // The processor's class name, such as "ImportProcessingCompany", tells listeners
                // which kind of data was imported.
                ReloadGridEvent.Instance.RaiseEvent(importProcessing.GetType().Name, EventArgs.Empty);
            }

            // Cleared so that a later save on the same instance cannot re-report an old import.
            importProcessing = null;
            CallCloseWindow();
        }

        protected override bool IsModelValid()
        {
            // A loaded file is required before the base validation is consulted.
            if (FileContent == null)
            {
                return false;
            }
            return base.IsModelValid();
        }

        /// <summary>
        /// Rebuilds one view model per mapping constant, numbered from 1, for the selected
        /// template. It reuses a cached link matching both constant id and template id; otherwise
        /// it creates an unsaved link with ColumnIndex 0, meaning unmapped. Clearing first means a
        /// null selection leaves the list empty.
        /// </summary>
        private void LoadExcelColumnConstatntLinksFromDatabase()
        {
            ExcelColumnContantLinks.Clear();
            if (SelectedTemplate == null) return;

            var rowIndex = 1;
            var localLinks = DbContext.ExcelImportLink.Local;
            foreach (var constantRow in AllConstantRows)
            {
                var transLink = DbContext.ExcelImportLink.Local.FirstOrDefault(x => x.TemplateConstantColumnId == constantRow.Id && x.ImportTemplateId == SelectedTemplate.Id);
                if (transLink == null)
                {
                    transLink = new ExcelImportLink
                    {
                        ColumnIndex = 0,
                        ImportTemplateId = EditObjectId,
                        TemplateConstantColumnId = constantRow.Id
                    };
                }

                ExcelImportLinkVM newVm = new ExcelImportLinkVM(constantRow, transLink)
                {
                    RowIndex = rowIndex++,
                    Headers = Headers
                };
                // Every view model receives the same Headers collection and listens to its
                // changes.
                newVm.Headers.CollectionChanged += newVm.Headers_CollectionChanged;
                ExcelColumnContantLinks.Add(newVm);
            }
        }

        #endregion

        #region Process file for messagebox region

        /// <summary>
        /// Builds the post-import report in three blocks: skipped rows, duplicates, then the error
        /// table. Each block appears only when it has content.
        /// </summary>
        private string ProcessMessages(ImportProcessingBase import)
        {
            var result = new StringBuilder();
            if (import.SkippedRows != null && import.SkippedRows.Count > 0)
            {
                var listSkippedRows = import.SkippedRows;
                if (import.ErrorList != null && import.ErrorList.Count > 0)
                {
                    // Rows that already have an error entry are removed from the skipped list. For
                    // example, skipped rows 3, 5 and 8 with an error on row 5 produce "3, 8".
                    var errorRowIndex = import.ErrorList.Select(x => x.Row).Distinct().ToList();
                    listSkippedRows = import.SkippedRows.Where(x => !errorRowIndex.Contains(x)).ToList();
                }

                if (listSkippedRows.Count > 0)
                {
                    // skipped rows
                    result.AppendLine(this.wrongDataMessage + " " + string.Join(", ", listSkippedRows.ToArray()));
                }
            }

            if (import.DuplicatedItems != null && import.DuplicatedItems.Count > 0)
            {
                string[] duplicatedItems = null;
                // Only entries whose value is non-blank or contains ";" are listed, each formatted
                // as "key: value".
                duplicatedItems = (from x in import.DuplicatedItems
                                   where x.Value.Contains(";") || !string.IsNullOrWhiteSpace(x.Value)
                                   select $"{x.Key}: {x.Value}").ToArray();

                if (duplicatedItems.Length > 0)
                {
                    // duplicated rows
                    result.AppendLine(this.duplicatedgDataMessage + " " + string.Join(Environment.NewLine, duplicatedItems));
                }
            }

            if (import.ErrorList != null && import.ErrorList.Count > 0)
            {
                var errors = new StringBuilder();
                // The header line comes first, then one line per ErrorInfo in list order.
                errors.AppendLine(ErrorInfo.GetHeader());
                foreach (ErrorInfo info in import.ErrorList)
                {
                    errors.AppendLine(info.ToString());
                }

                if (errors.Length > 0)
                {
                    result.AppendLine(errors.ToString());
                }
            }

            return result.ToString();
        }

        #endregion
    }
}
