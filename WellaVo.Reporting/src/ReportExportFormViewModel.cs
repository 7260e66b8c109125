/*
 * Lets the user check reports and export each checked report's template as an .mrt file into a
 * chosen folder. AllReports holds one ReportVM per loaded report. Reports is the filtered subset
 * on screen and shares the same ReportVM objects with AllReports. Changing SearchText refilters
 * through FilterTheReports. Changing IsAllSelect checks or unchecks only the visible reports.
 * Export reads AllReports, so checked reports hidden by the filter are still written.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Stimulsoft.Report;

namespace WellaVo.Reporting
{
    [PartCreationPolicy(CreationPolicy.NonShared), Export]
    public class ReportExportFormViewModel : FormViewModelBase<ReportVM>
    {
        public ReportExportFormViewModel()
        {
        }

        private ObservableCollection<ReportVM> reports = new ObservableCollection<ReportVM>();

        public ObservableCollection<ReportVM> Reports
        {
            get { return reports; }
            set
            {
                if (Equals(reports, value))
                {
                    return;
                }
                reports = value;
                OnPropertyChanged(() => Reports);
            }
        }

        private ObservableCollection<ReportVM> allReports = new ObservableCollection<ReportVM>();

        public ObservableCollection<ReportVM> AllReports
        {
            get { return allReports; }
            set
            {
                if (Equals(allReports, value))
                {
                    return;
                }
                allReports = value;
                OnPropertyChanged(() => AllReports);
            }
        }

        private string searchText;

        public string SearchText
        {
            get { return searchText; }
            set
            {
                if (string.Equals(searchText, value, StringComparison.Ordinal))
                {
                    return;
                }
                searchText = value;
                OnPropertyChanged("SearchText");
                FilterTheReports(value);
            }
        }

        private bool isAllSelect;

        public bool IsAllSelect
        {
            get { return isAllSelect; }
            set
            {
                if (isAllSelect == value)
                {
                    return;
                }
                isAllSelect = value;
                OnPropertyChanged("IsAllSelect");
                // Only the reports in the current filtered view are affected.
                CheckedAllItems();
            }
        }

        public override void InitModel()
        {
            DbContext.Report.Load();
            InitReportModel();
        }

        public override void SaveChanges()
        {
            // If nothing is checked, the folder dialog is not shown at all.
            if (!HasSelectedItems())
            {
                return;
            }

            var folder = new FolderBrowserDialog();
            const string extension = ".mrt";

            if (folder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                foreach (var report in AllReports)
                {
                    if (report.Checked)
                    {
                        StiReport selectedReport = new StiReport();
                        // The stored template bytes are read as UTF-8 text and loaded as a packed
                        // report.
                        string content = Encoding.UTF8.GetString(report.Template);
                        selectedReport.LoadPackedReportFromString(content);
                        // Databases are removed before compiling, so the exported file carries no
                        // database definitions from the stored template.
                        selectedReport.Dictionary.Databases.Clear();
                        selectedReport.Compile();
                        // The file is named after the report plus .mrt in the chosen folder.
                        // WriteAllBytes overwrites any existing file with that name.
                        File.WriteAllBytes(Path.Combine(folder.SelectedPath, report.Name + extension), Encoding.UTF8.GetBytes(selectedReport.SaveToString()));
                    }
                }
            }
        }

        public void FilterTheReports(string filter)
        {
            // The filtered list is built from AllReports and uses a case-insensitive substring
            // match, so the items are the same objects held there.
            var filterReports = new ObservableCollection<ReportVM>(AllReports.Where(x => x.Name.ToLower().Contains(filter.ToLower())).ToList());

            foreach (var report in filterReports)
            {
                // Entries are matched by case-insensitive name. SingleOrDefault throws if two
                // reports differ only in letter case.
                var existChecked = Reports.SingleOrDefault(x => string.Compare(x.Name, report.Name, true) == 0);
                var alsoExistChecked = AllReports.SingleOrDefault(x => string.Compare(x.Name, report.Name, true) == 0);

                if (existChecked != null)
                {
                    // The checked state shown before the filter change is copied into both the
                    // filtered item and its AllReports entry, so the two lists stay in agreement.
                    report.Checked = alsoExistChecked.Checked = existChecked.Checked;
                }
            }

            Reports = filterReports;
            OnPropertyChanged(() => Reports);
        }

        private void InitReportModel()
        {
            // Both lists are cleared first, so running InitModel again does not duplicate entries.
            Reports.Clear();
            AllReports.Clear();

            // This reads the entities already loaded into Local by InitModel, in Local's order.
            // The same ReportVM is added to both lists.
            foreach (var report in DbContext.Report.Local)
            {
                var reportVm = new ReportVM(report);
                AllReports.Add(reportVm);
                Reports.Add(reportVm);
            }
        }

        private void CheckedAllItems()
        {
            // A copy is iterated, so Reports is not enumerated directly while its items are
            // changed.
            var checkedReports = new ObservableCollection<ReportVM>(Reports);

            foreach (var report in checkedReports)
            {
                // Both the visible item and its AllReports entry, found by case-insensitive name,
                // are set to the select-all value.
                AllReports.SingleOrDefault(x => string.Compare(x.Name, report.Name, true) == 0).Checked = report.Checked = isAllSelect;
            }
        }

        private bool HasSelectedItems()
        {
            foreach (var report in AllReports)
            {
                if (report.Checked)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
