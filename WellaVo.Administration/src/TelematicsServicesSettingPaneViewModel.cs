/*
 * Backs a pane that lists telematics service settings for a chosen category and opens a dialog
 * form to add, edit or delete one. Choosing a category enables Add and makes the bound settings
 * list read again, and choosing a setting refreshes the Edit and Delete commands. Neither list is
 * cached: each read of TelematicsServicesCategories or TelematicsServicesSettings opens its own
 * WellaVoDbContext, loads rows and returns that context's Local collection, so each read yields
 * new objects. After each dialog closes, the handler raises a change for the settings list and
 * picks the row again by its Id.
 */
namespace WellaVo.Administration
{
    #region Using Directives

    using System.ComponentModel.Composition;
    using System.Collections.ObjectModel;
    using System.Data.Entity;
    using System.Linq;

    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;

    using Microsoft.Practices.Prism.Commands;

    #endregion

    [Export]
    public class TelematicsServicesSettingPaneViewModel : PaneViewModelBase
    {
        #region Instance Fields

        private TelematicsServicesCategory selectedTelematicsServicesCategory;
        private TelematicsServicesSetting selectedTelematicsService;
        private bool canDeleteAndAdd;

        #endregion

        #region Constructors and Destructors

        public TelematicsServicesSettingPaneViewModel()
        {
            // Add becomes available once a category is selected. Delete hangs on canDeleteAndAdd,
            // and nothing in this class ever sets it, so Delete stays disabled as long as it keeps
            // its default of false.
            this.AddCommand = new DelegateCommand(this.OnAddCommand, () => this.SelectedTelematicsServicesCategory != null);
            // Edit is enabled only while a setting is selected; the setting setter raises the
            // change that re-evaluates it.
            this.EditCommand = new DelegateCommand(this.OnEditCommand, () => this.SelectedTelematicsServicesSetting != null);
            this.DeleteCommand = new DelegateCommand(this.OnDeleteCommand, () => this.canDeleteAndAdd);
        }

        #endregion

        #region Public Properties

        public TelematicsServicesCategory SelectedTelematicsServicesCategory
        {
            get => this.selectedTelematicsServicesCategory;

            set
            {
                // Returning early on the same category keeps the settings list from being queried
                // again and Add from being re-evaluated when nothing changed.
                if (Equals(this.selectedTelematicsServicesCategory, value))
                {
                    return;
                }

                this.SetProperty(ref this.selectedTelematicsServicesCategory, value);

                // Tells the bound list to read TelematicsServicesSettings again, which runs a new
                // query filtered by the new category's Id.
                this.OnPropertyChanged(() => this.TelematicsServicesSettings);

                ((DelegateCommand)this.AddCommand).RaiseCanExecuteChanged();

                this.OnPropertyChanged("TelematicsServicesSettings");
            }
        }

        public ObservableCollection<TelematicsServicesCategory> TelematicsServicesCategories
        {
            get
            {
                ObservableCollection<TelematicsServicesCategory> local;
                // The context is disposed before the collection is returned, so edits made to
                // these categories are not saved through it.
                using (var dbContext = new WellaVoDbContext())
                {
                    dbContext.TelematicsServicesCategory.Load();

                    local = dbContext.TelematicsServicesCategory.Local;
                }

                return local;
            }
        }

        public ObservableCollection<TelematicsServicesSetting> TelematicsServicesSettings
        {
            get
            {
                ObservableCollection<TelematicsServicesSetting> local = null;

                // With no category chosen the list is null rather than empty.
                if (this.SelectedTelematicsServicesCategory == null)
                {
                    return local;
                }

                using (var dbContext = new WellaVoDbContext())
                {
                    // Only rows whose TelematicsServicesCategoryId matches the chosen category are
                    // loaded into this new context, so its Local holds just that category's
                    // settings.
                    dbContext.TelematicsServicesSetting
                        .Where(x => x.TelematicsServicesCategoryId == this.SelectedTelematicsServicesCategory.Id).Load();
                    local = dbContext.TelematicsServicesSetting.Local;
                }

                return local;
            }
        }

        public TelematicsServicesSetting SelectedTelematicsServicesSetting
        {
            get => this.selectedTelematicsService;

            set
            {
                // Returning early on the same setting skips the notification and the command
                // re-evaluation.
                if (Equals(this.selectedTelematicsService, value))
                {
                    return;
                }

                this.SetProperty(ref this.selectedTelematicsService, value);

                ((DelegateCommand)this.EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)this.DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>The selected row, under the name the Report button fills the report's variables from.</summary>
        public TelematicsServicesSetting SelectedItem => this.SelectedTelematicsServicesSetting;

        #endregion

        #region Methods

        /// <summary>
        /// The Id is looked up in a freshly queried settings list, so the selection becomes the new
        /// object with that Id, or null when no row has it.
        /// </summary>
        private void SelectRow(int id)
        {
            this.SelectedTelematicsServicesSetting = this.TelematicsServicesSettings.SingleOrDefault(x => x.Id == id);
        }

        [CommandSecurity]
        private void OnAddCommand()
        {
            // The row selected before the dialog is remembered; afterwards that row, not any newly
            // added one, is selected again.
            var telematicsServicesSetting = this.SelectedTelematicsServicesSetting;

            // Id 0 with DataAction.New asks the form for a new setting, and the selected category
            // is passed along with it.
            var formController = new FormController<TelematicsServicesSetting, TelematicsServicesForm>(0, DataAction.New, null, this.SelectedTelematicsServicesCategory);

            formController.ShowDialog();

            // The form saved through its own context, so the list is read again to show the
            // result.
            this.OnPropertyChanged(() => this.TelematicsServicesSettings);

            if (telematicsServicesSetting != null)
            {
                this.SelectRow(telematicsServicesSetting.Id);
            }
        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            if (this.SelectedTelematicsServicesSetting == null)
            {
                return;
            }

            // The Id is kept so the same row can be found in the list read again after the dialog.
            var id = this.SelectedTelematicsServicesSetting.Id;

            var formController = new FormController<TelematicsServicesSetting, TelematicsServicesForm>(
                this.SelectedTelematicsServicesSetting.Id,
                DataAction.Edit,
                null, this.SelectedTelematicsServicesCategory);

            formController.ShowDialog();

            this.OnPropertyChanged(() => this.TelematicsServicesSettings);

            this.SelectRow(id);
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            if (this.SelectedTelematicsServicesSetting == null)
            {
                return;
            }

            // If the delete went through, SelectRow finds no row with this Id and the selection
            // becomes null.
            var id = this.SelectedTelematicsServicesSetting.Id;

            var formController = new FormController<TelematicsServicesSetting, TelematicsServicesForm>(
                this.SelectedTelematicsServicesSetting.Id,
                DataAction.Delete,
                null, this.SelectedTelematicsServicesCategory);

            formController.ShowDialog();

            this.OnPropertyChanged(() => this.TelematicsServicesSettings);

            this.SelectRow(id);
        }
        #endregion
    }
}
