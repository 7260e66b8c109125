/*
 * Keeps the list of stored report templates and runs the Stimulsoft designer, preview, print and
 * file import and export for them. LoadData reads the Report rows into ReportList, and the
 * commands act on SelectedItem. Add and Edit point the shared dbReport field at a row, clear
 * savedReport and open the designer. The static designer save and close handlers then write the
 * packed template and alias into dbReport and set savedReport, which the command reads after the
 * designer call returns before persisting through a fresh context. Templates are stored as the
 * UTF-8 bytes of the packed report string.
 */
using WellaVo.Infrastructure;
using WellaVo.Data.Models;
using System;
using System.ComponentModel.Composition;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;
using WellaVo.Resources;
using WellaVo.Infrastructure.MessageService;
using System.IO;
using System.Text;
using System.Linq;
using Microsoft.Win32;
using Microsoft.Practices.Prism.Commands;
using Stimulsoft.Report.Design;
using Stimulsoft.Report.WpfDesign;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using ReportExcel = Stimulsoft.Report.Export.StiExcelExportService;
using Microsoft.Practices.Prism.Commands;
using System.Data.Entity;
using WPFLocalizeExtension.Extensions;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;

namespace WellaVo.Reporting
{
    /// <summary>
    /// Shared creation gives one instance per MEF container, so the global designer events
    /// subscribed in the constructor all feed this single instance's dbReport and savedReport.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
    public class ReportPaneViewModel : PaneViewModelBase
    {
        #region Constructor
        [ImportingConstructor]
        public ReportPaneViewModel()
        {
            // Add, Edit and Delete are off while the designer is open, and every command except
            // Add and Import needs a selection. The predicates are re-checked only when the
            // SelectedItem and BlockDesign setters raise CanExecuteChanged.
            AddCommand = new DelegateCommand(OnAddCommand, () => !blockDesign);
            EditCommand = new DelegateCommand(OnEditCommand, () => !blockDesign && selectedItem != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => !blockDesign && selectedItem != null);
            PreviewCommand = new DelegateCommand(OnPreviewCommand, () => selectedItem != null);
            PrintCommand = new DelegateCommand(OnPrintCommand, () => selectedItem != null);
            ExportCommand = new DelegateCommand(OnExportCommand, () => selectedItem != null);
            ImportCommand = new DelegateCommand(OnImportCommand);

            // These are static Stimulsoft events, so the handlers fire for any designer in the
            // process and write into dbReport, which must be set before a designer opens.
            StiOptions.Engine.GlobalEvents.SavingReportInDesigner += GlobalEvents_SavingReportInDesigner;
            StiOptions.Engine.GlobalEvents.LoadingDocumentInViewer += GlobalEvents_LoadingReportInView;
            StiOptions.Engine.GlobalEvents.ClosedDesigner += GlobalEvents_ClosedDesigner;
            ExportMoreCommand = new DelegateCommand(OnExportMoreCommand);
        }
        #endregion

        #region Properties

        public ICommand PreviewCommand
        {
            get
            {
                return this.uv_PreviewCommand;
            }

            set
            {
                if (object.Equals(this.uv_PreviewCommand, value))
                {
                    return;
                }

                this.uv_PreviewCommand = value;
                this.OnPropertyChanged("PreviewCommand");
            }
        }

        public ICommand ImportCommand
        {
            get { return uv_ImportCommand; }
            set
            {
                if (object.Equals(uv_ImportCommand, value))
                {
                    return;
                }
                uv_ImportCommand = value;
                OnPropertyChanged("ImportCommand");
            }
        }

        public ICommand ExportCommand
        {
            get { return uv_ExportCommand; }
            set
            {
                if (object.Equals(uv_ExportCommand, value))
                {
                    return;
                }
                uv_ExportCommand = value;
                OnPropertyChanged("ExportCommand");
            }
        }
        public ObservableCollection<Report> ReportList
        {
            get { return _ReportList; }
            set
            {
                if (object.Equals(_ReportList, value))
                {
                    return;
                }
                _ReportList = value;
                OnPropertyChanged("ReportList");
            }
        }
        public Report SelectedItem
        {
            get { return this.selectedItem; }
            set
            {
                if (object.Equals(this.selectedItem, value))
                {
                    return;
                }
                // Only the five selection-dependent commands are refreshed, and each cast needs
                // the property to still hold a DelegateCommand, or the cast gives null.
                this.SetProperty(ref this.selectedItem, value, "SelectedItem");
                (EditCommand as DelegateCommand).RaiseCanExecuteChanged();
                (DeleteCommand as DelegateCommand).RaiseCanExecuteChanged();
                (PreviewCommand as DelegateCommand).RaiseCanExecuteChanged();
                (PrintCommand as DelegateCommand).RaiseCanExecuteChanged();
                (ExportCommand as DelegateCommand).RaiseCanExecuteChanged();
            }
        }
        public bool BlockDesign
        {
            get { return this.blockDesign; }
            set
            {
                if (this.blockDesign == value)
                {
                    return;
                }

                // Only Add, Edit and Delete read blockDesign in their predicates, so only they are
                // refreshed.
                this.SetProperty(ref this.blockDesign, value, "BlockDesign");
                (AddCommand as DelegateCommand).RaiseCanExecuteChanged();
                (EditCommand as DelegateCommand).RaiseCanExecuteChanged();
                (DeleteCommand as DelegateCommand).RaiseCanExecuteChanged();
            }
        }
        public DelegateCommand ExportMoreCommand
        {
            get
            {
                return uv_ExportMoreCommand;
            }

            set
            {
                if (object.Equals(uv_ExportMoreCommand, value))
                {
                    return;
                }
                uv_ExportMoreCommand = value;
                OnPropertyChanged("ExportMoreCommand");
            }
        }
        public void OnExportMoreCommand()
        {
            // The export form is shown through FormController as a dialog, and nothing here reads
            // a result back.
            FormController<ReportVM, ReportExportForm> _FormReport = new FormController<ReportVM, ReportExportForm>(0, DataAction.Add, null);
            _FormReport.ShowDialog();
        }
        #endregion

        #region Methods

        protected override void LoadData(WellaVoDbContext db)
        {            
            // The selected id is taken before the reload because the new collection holds the
            // context's own entity instances. The old reference would not match, so the selection
            // is found again by id; 0 means none. With Id 7 selected, SelectedItem becomes the
            // reloaded row 7, or null if that row is gone.
            int selectedItemId = SelectedItem == null ? 0 : SelectedItem.Id;
            db.Report.Load();
            this.ReportList = new ObservableCollection<Report>(db.Report.Local);
            if (selectedItemId > 0)
            {
                this.SelectedItem = this.ReportList.FirstOrDefault(x => x.Id == selectedItemId);
            }
        }

        public override void ResetViewModel()
        {
            this.SelectedItem = null;
            // The current collection is cleared in place, so bindings to that instance see it
            // empty.
            this.ReportList.Clear();
        }
        #endregion

        #region Commands Methods

        [CommandSecurity]
        private void OnAddCommand()
        {
            // The first window in the application's collection becomes the designer's owner, and
            // the index throws if no window is open.
            var openedWindows = Application.Current.Windows;
            BlockDesign = true;
            try
            {
                // This empty entity is what the save and close handlers fill, and it is inserted
                // only if one of them set savedReport.
                dbReport = new Report();

                var report = new StiReport();
                SetDbConnection(report);

                // Clearing the flag first stops a true left over from an earlier designer session
                // from causing an insert.
                savedReport = false;

                report.DesignWithWpf(openedWindows[0], true);
                if (savedReport)
                {
                    using (var dbContext = new WellaVoDbContext())
                    {
                        dbContext.Report.Add(dbReport);
                        dbContext.SaveChanges();
                    }
                }
            }
            finally
            {
                // The finally block turns Add, Edit and Delete back on even if the designer or the
                // insert throws, while LoadViewModel below runs only when nothing threw.
                BlockDesign = false;
            }
            LoadViewModel();
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            BlockDesign = true;
            try
            {
                var openedWindows = Application.Current.Windows;
                // The handlers update this same list instance, and the database row is then found
                // by Id in a fresh context and given the new Name and Template.
                dbReport = SelectedItem;

                var report = new StiReport();
                // Template holds the UTF-8 bytes of a packed report string, the same form the
                // handlers and Import write.
                report.LoadPackedReportFromString(Encoding.UTF8.GetString(dbReport.Template));
                SetDbConnection(report);

                savedReport = false;

                // Localization or compile failures are ignored, so a template that does not
                // compile can still be opened and repaired in the designer.
                try
                {
                    report.LocalizeReport(WPFLocalizeExtension.Engine.LocalizeDictionary.CurrentCulture.TwoLetterISOLanguageName);
                    report.Compile();
                }
                catch (Exception ex)
                {

                }

                report.DesignWithWpf(openedWindows[0], true);

                if (savedReport)
                {
                    using (var dbContext = new WellaVoDbContext())
                    {
                        // Single throws if the row no longer exists, and only Name and Template
                        // are copied across.
                        var editingReport = dbContext.Report.Single(x => x.Id == dbReport.Id);
                        editingReport.Name = dbReport.Name;
                        editingReport.Template = dbReport.Template;
                        dbContext.SaveChanges();
                    }
                    LoadViewModel();
                }
            }
            finally
            {
                BlockDesign = false;
            }
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            dbReport = SelectedItem;
            using (var dbContext = new WellaVoDbContext())
            {
                // Single throws if another context already removed the row, and then the reload
                // and the clearing of the selection do not run.
                var editingReport = dbContext.Report.Single(x => x.Id == dbReport.Id);
                dbContext.Report.Remove(editingReport);
                dbContext.SaveChanges();
            }
            LoadViewModel();
            SelectedItem = null;
        }

        [CommandSecurity]
        private void OnPreviewCommand()
        {
            dbReport = SelectedItem;

            var report = new StiReport();
            report.LoadPackedReportFromString(Encoding.UTF8.GetString(dbReport.Template));
            SetDbConnection(report);
            // Preview always replaces the data sources with the current connection and localizes
            // to the UI culture's two-letter code. Unlike Edit, compile errors are not caught
            // here.
            report.LocalizeReport(WPFLocalizeExtension.Engine.LocalizeDictionary.CurrentCulture.TwoLetterISOLanguageName);
            report.Compile();
            report.Render(false);
            report.ShowWithWpf();
        }

        [CommandSecurity]
        private void OnPrintCommand()
        {
            dbReport = SelectedItem;

            var report = new StiReport();
            report.LoadPackedReportFromString(Encoding.UTF8.GetString(dbReport.Template));
            SetDbConnection(report);
            report.LocalizeReport(WPFLocalizeExtension.Engine.LocalizeDictionary.CurrentCulture.TwoLetterISOLanguageName);
            report.Compile();
            // Print runs the same load, connect, localize and compile steps as Preview, but makes
            // no Render call before printing.
            report.PrintWithWpf();
        }

        private void GlobalEvents_SavingReportInDesigner(object sender, StiSavingObjectEventArgs e)
        {
            var designerControl = sender as StiWpfDesignerControl;

            // Marking the event as processed stops the designer's own save handling, and the
            // template goes into dbReport instead. Unlike the close handler, the data sources are
            // not cleared first, so the packed string still holds the connection set by
            // SetDbConnection.
            e.Processed = true;
            var reportString = designerControl.Report.SavePackedReportToString();
            if (!HasErrors(reportString))
            {
                dbReport.Name = designerControl.Report.ReportAlias;
                dbReport.Template = Encoding.UTF8.GetBytes(reportString);
                savedReport = true;
            }
        }

        /// <summary>
        /// A blank string counts as an error with no message. Otherwise a fresh report is loaded
        /// from the string and compiled, and any exception is shown in an error box and makes the
        /// method return true.
        /// </summary>
        private bool HasErrors(string reportString)
        {
            if (string.IsNullOrWhiteSpace(reportString)) return true;
            try
            {
                var report = new StiReport();
                report.LoadPackedReportFromString(reportString);
                report.Compile();
            }
            catch (Exception ex)
            {
                MessageService.ShowErrorBox(ex);
                return true;
            }
            return false;
        }

        private void GlobalEvents_LoadingReportInView(object sender, EventArgs e)
        {
        }

        [CommandSecurity]
        private void OnExportCommand()
        {
            Microsoft.Win32.SaveFileDialog objSaveFileDialog = new Microsoft.Win32.SaveFileDialog();
            objSaveFileDialog.DefaultExt = ".mrt";
            // Filter entries alternate a label and a pattern, separated by bars, with .mrt first
            // and .mrz second.
            objSaveFileDialog.Filter = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Mrt") + "(*.mrt)|*.mrt|" + LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Mrz") + " (*.mrz)|*.mrz";
            objSaveFileDialog.Title = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Export");
            objSaveFileDialog.FileName = SelectedItem.Name;
            var res = objSaveFileDialog.ShowDialog();


            // ShowDialog returns a nullable bool, so the comparison with true is false both on a
            // cancel and on null.
            if (res == true && objSaveFileDialog.FileName != string.Empty)
            {
                var file = objSaveFileDialog.FileName;
                var reportString = Encoding.UTF8.GetString(SelectedItem.Template);
                var report = new StiReport();
                report.LoadPackedReportFromString(reportString);
                try
                {
                    // Data sources are stripped so the exported file carries no connection string,
                    // and compile errors are ignored so the export still goes ahead.
                    report.Dictionary.Databases.Clear();
                    report.Compile();
                }
                catch { }
                // EndsWith here is case-sensitive, so a name ending in .MRZ takes the plain .mrt
                // branch.
                if (objSaveFileDialog.FileName.EndsWith(".mrz"))
                {
                    using (var stream = new FileStream(file, FileMode.Create, FileAccess.Write))
                    {
                        report.SavePackedReport(stream);
                    }
                }
                else
                {
                    // The .mrt branch writes the unpacked report string as UTF-8 bytes.
                    var oReportString = report.SaveToString();
                    File.WriteAllBytes(file, Encoding.UTF8.GetBytes(oReportString));
                }
            }
        }

        [CommandSecurity]
        private void OnImportCommand()
        {
            Microsoft.Win32.OpenFileDialog objOpenFileDialog = new Microsoft.Win32.OpenFileDialog();
            objOpenFileDialog.DefaultExt = ".mrt";

            var str_mrt = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Mrt");
            var str_mrz = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Mrz");
            objOpenFileDialog.Filter = $"{str_mrt} (*.mrt)|*.mrt|{str_mrz} (*.mrz)|*.mrz";
            var res = objOpenFileDialog.ShowDialog();

            if (res == true)
            {
                var file = objOpenFileDialog.FileName;
                byte[] data = null;

                using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read))
                using (var reader = new BinaryReader(stream))
                {
                    var fileLength = new FileInfo(file).Length;
                    // The cast to int limits imports to files under 2 GB. A .mrt file is read as
                    // UTF-8 text and any other file as raw packed bytes.
                    data = reader.ReadBytes((int)fileLength);                   
                    var dataString = Encoding.UTF8.GetString(data);
                    var report = new StiReport();
                    // This check is case-sensitive too, so a file named report.MRT is loaded as
                    // packed data.
                    if (file.EndsWith(".mrt"))
                    {                        
                        report.LoadFromString(dataString);
                    }
                    else
                    {  
                        report.LoadPackedReport(data);
                    }

                    try
                    {
                        // Imported templates keep no data sources, and SetDbConnection adds the
                        // application connection again at preview, print or edit time.
                        report.Dictionary.Databases.Clear();
                        report.Compile();
                    }
                    catch { }

                    dbReport = new Report();
                    // The template is stored in the same form the designer handlers use, and its
                    // name comes from the report alias.
                    dbReport.Template = Encoding.UTF8.GetBytes(report.SavePackedReportToString());
                    dbReport.Name = report.ReportAlias;

                    using (var dbContext = new WellaVoDbContext())
                    {
                        dbContext.Report.Add(dbReport);
                        dbContext.SaveChanges();
                    }
                    LoadViewModel();
                }
            }
        }

        private void SetDbConnection(StiReport report)
        {
            // Every existing data source is replaced by a single SQL database named Connection
            // that uses the application connection string.
            report.Dictionary.Databases.Clear();
            report.Dictionary.Databases.Add(new StiSqlDatabase("Connection", WellaVoDbContext.ConnectionString));
        }
        private void GlobalEvents_ClosedDesigner(object sender, EventArgs e)
        {
            // The cast gives null if the sender is not a WPF designer control. Data sources are
            // cleared before packing, so the stored template holds no connection.
            var designerControl = sender as StiWpfDesignerControl;
            designerControl.Report.Dictionary.Databases.Clear();
            var reportString = designerControl.Report.SavePackedReportToString();
            // This also runs when the designer closes without an explicit save, so any template
            // that compiles at close sets savedReport and gets persisted by Add or Edit.
            if (!HasErrors(reportString))
            {
                dbReport.Name = designerControl.Report.ReportAlias;
                dbReport.Template = Encoding.UTF8.GetBytes(reportString);
                savedReport = true;
            }
        }

        #endregion

        #region Private members
        /// <summary>
        /// dbReport and savedReport are the hand-off between the command methods and the static
        /// designer event handlers.
        /// </summary>
        private Report dbReport;
        private bool blockDesign = false;
        private bool savedReport = false;

        private Report selectedItem;
        private ObservableCollection<Report> _ReportList = new ObservableCollection<Report>();
        private ICommand uv_PreviewCommand;
        private ICommand uv_ImportCommand;
        private ICommand uv_ExportCommand;
        private DelegateCommand uv_ExportMoreCommand;
        #endregion
    }
}
