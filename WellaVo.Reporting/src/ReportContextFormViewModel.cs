/*
 * Edits which reports belong to a report context, whose name is the runtime type name of the first
 * parameter. InitModel loads or creates that context and fills Reports. Every read of Reports
 * rebuilds the checkbox list from the database, filtered by SearchText, and restores checkbox
 * states that were recorded in oldReportsStates before each rebuild. SaveChanges records the
 * states once more and adds or removes ReportContextLink rows so the database matches them.
 * SaveCommand saves and then calls CloseAction. InitModel must run before Reports is read, because
 * the getter queries DbContext and EditObject.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Commands;

namespace WellaVo.Reporting
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class ReportContextFormViewModel : FormViewModelBase<ReportContext>
    {
        /// <summary>
        /// The view binds to this one instance, so it is cleared and refilled in place rather than
        /// replaced.
        /// </summary>
        private ObservableCollection<ReportVM> reports = new ObservableCollection<ReportVM>();
        /// <summary>
        /// Holds at most one entry per report Id, the latest ReportVM seen for it. This keeps
        /// choices for reports that the current filter hides, so SaveChanges can still apply them.
        /// </summary>
        private ObservableCollection<ReportVM> oldReportsStates;

        public ReportContextFormViewModel()
        {
            oldReportsStates = new ObservableCollection<ReportVM>();
            SaveCommand = new DelegateCommand(OkCommandExecute);
        }

        private Action closeAction;

        public Action CloseAction
        {
            get { return closeAction; }
            set
            {
                if (Equals(closeAction, value))
                {
                    return;
                }
                closeAction = value;
                OnPropertyChanged("CloseAction");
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
                // Raising Reports makes the view read the getter again, and the getter refilters
                // with the new text.
                OnPropertyChanged("Reports");
                OnPropertyChanged("SearchText");
            }
        }

        public ObservableCollection<ReportVM> Reports
        {
            get
            {
                // The list is rebuilt on every read. For example, a report checked while visible,
                // then hidden and shown again by the filter, comes back checked from
                // oldReportsStates.
                SetReportsStates();
                return reports;
            }
        }

        public override void InitModel()
        {
            DbContext.ReportContext.Load();
            // The context is matched by name only. SingleOrDefault throws if two stored contexts
            // share that name.
            EditObject = DbContext.ReportContext.Local.SingleOrDefault(x => x.Name == Parameters[0].GetType().Name);

            if (EditObject == null)
            {
                EditObject = new ReportContext();
                EditObject.Name = Parameters[0].GetType().Name;
            }

            SetReportsStates();
            // The view bound Reports before DbContext was set, so it is told to read the list now.
            OnPropertyChanged("Reports");
        }

        public override void SaveChanges()
        {
            // An Id of 0 means the context is not stored yet. Adding it here makes the SaveChanges
            // call below insert it.
            if (EditObject.Id == 0)
            {
                this.DbContext.ReportContext.Add(this.EditObject);
            }

            var selectedReports = this.DbContext.ReportContextLink.Where(x => x.ReportContext.Name == EditObject.Name).ToList();

            // Recording here captures the latest clicks on the visible reports. Reports never
            // shown are not recorded, so their links are left as they are.
            RecordReportsStates();

            foreach (var report in oldReportsStates)
            {
                var contextLink = selectedReports.SingleOrDefault(x => x.ReportId == report.Id);

                // Only differences from the database are written. A checked report with no link
                // gets one, and an unchecked report with a link loses it. Any other case is left
                // unchanged.
                if (contextLink == null && report.Checked)
                {
                    // The link gets the ReportContext navigation as well as the Id, so it can
                    // attach to a context that is still new and has Id 0.
                    var addedContextLink = new ReportContextLink
                    {
                        ReportId = report.Id,
                        ReportContext = EditObject,
                        ReportContextId = EditObject.Id
                    };

                    DbContext.ReportContextLink.Add(addedContextLink);
                }
                else if (!report.Checked && contextLink != null)
                {
                    DbContext.ReportContextLink.Remove(contextLink);
                }
            }

            this.DbContext.SaveChanges();
        }

        private void SetReportsStates()
        {
            var selectedReports = this.DbContext.ReportContextLink.Where(x => x.ReportContext.Name == EditObject.Name).ToList();
            // States are recorded before the list is cleared so user choices survive
            // refiltering; each report keeps only its latest entry.
            RecordReportsStates();
            var allReports = new ObservableCollection<Report>(DbContext.Report.OrderBy(x => x.Name));

            if (!string.IsNullOrEmpty(SearchText))
            {
                // Matching is a case-insensitive substring test, done by lower-casing both sides.
                allReports = new ObservableCollection<Report>(allReports.Where(x => x.Name.ToLower().Contains(SearchText.ToLower())));
            }

            reports.Clear();

            foreach (var report in allReports)
            {
                var reportVm = new ReportVM(report);

                // A recorded state takes precedence over the database. The stored link decides the
                // state only for reports not yet recorded.
                if (oldReportsStates.FirstOrDefault(x => x.Id == report.Id) == null)
                {
                    reportVm.Checked = selectedReports.FirstOrDefault(x => x.ReportId == report.Id) != null;
                }
                else
                {
                    // The recorded list holds one entry per Id, carrying its latest state.
                    reportVm.Checked = oldReportsStates.FirstOrDefault(x => x.Id == report.Id).Checked;
                }

                reports.Add(reportVm);
            }
        }

        private void RecordReportsStates()
        {
            foreach (var report in reports)
            {
                var oldState = oldReportsStates.FirstOrDefault(x => x.Id == report.Id);
                if (oldState != null)
                {
                    oldReportsStates.Remove(oldState);
                }
                // The stored object is the live ReportVM the view edited, so it carries the user's
                // current choice.
                oldReportsStates.Add(report);
            }
        }

        private void OkCommandExecute()
        {
            SaveChanges();

            if (CloseAction != null)
            {
                CloseAction();
            }
        }
    }
}
