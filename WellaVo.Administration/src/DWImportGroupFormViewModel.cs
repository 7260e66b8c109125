/*
 * Drives a dialog that loads archive groups in InitModel. In SaveChanges it turns the selected
 * groups into roles through DocuwareConnectionHelper before the base save runs. The selection
 * arrives from the window's code-behind as plain objects, so only the DWGroup items are passed on.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    /// <summary>
    /// Lists the archive's active groups; the chosen ones become database roles linked to their
    /// group.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DWImportGroupFormViewModel : FormViewModelBase<object>
    {
        private ObservableCollection<DWGroup> groups;
        /// <summary>
        /// Starts empty rather than null, so IsModelValid can count it before any selection is
        /// made.
        /// </summary>
        private ObservableCollection<object> selectedGroups = new ObservableCollection<object>();

        public ObservableCollection<DWGroup> Groups
        {
            get { return this.groups; }
            set { this.SetProperty(ref this.groups, value); }
        }

        public ObservableCollection<object> SelectedGroups
        {
            get { return this.selectedGroups; }
            set { this.SetProperty(ref this.selectedGroups, value); }
        }

        /// <summary>
        /// With a group prefix set, only the groups starting with it are offered.
        /// </summary>
        public override void InitModel()
        {
            var prefix = ValteMexSettings.DocuwareGroupPrefix;
            // A non-blank prefix switches the filter flag on, and a null group list becomes an
            // empty collection.
            var list = DocuwareConnectionHelper.GetDocuwareGroups(!string.IsNullOrWhiteSpace(prefix), this.DbContext.GetDatabaseName(), ValteMexSettings.DocuwareOrganisationName, prefix).Result;
            this.Groups = new ObservableCollection<DWGroup>(list ?? new List<DWGroup>());
        }

        public override void SaveChanges()
        {
            DocuwareConnectionHelper.ImportDWGroupsToRoles(this.SelectedGroups.OfType<DWGroup>().ToList(), this.DbContext);
            base.SaveChanges();
        }

        protected override bool IsModelValid()
        {
            // Saving needs at least one chosen group.
            return this.SelectedGroups.Count > 0;
        }
    }
}
