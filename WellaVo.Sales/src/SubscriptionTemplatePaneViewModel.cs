/*
 * Backs a pane that lists subscription templates and lets the user add, edit or delete them.
 * LoadData loads every template detail from the database context and merges it into the bound
 * collection, then restores the previous selection by id. Add, edit and delete each open a modal
 * form for a template, then call LoadViewModel to refresh the list. Changing the selection makes
 * the edit and delete buttons check again whether they can run.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Commands;

namespace WellaVo.Sales
{
    /// <summary>
    /// Under MEF, each import gets a new instance of this view model rather than a shared one.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class SubscriptionTemplatePaneViewModel : PaneViewModelBase
    {
        #region Fields

        private SubscriptionTemplateDetail selectedItem;

        private ObservableCollection<SubscriptionTemplateDetail> subscriptionTemplates;
        #endregion Fields

        public SubscriptionTemplatePaneViewModel()
        {
            AddCommand = new DelegateCommand(OnAddCommand);

            // Delete is enabled only for a selected template with no subscriptions; for example, a
            // template whose SubscriptionsCount is 3 keeps delete disabled.
            DeleteCommand = new DelegateCommand(OnDeleteCommand,
                () =>
                {
                    if (SelectedItem != null )
                    {
                        return  ( SelectedItem.SubscriptionsCount == 0 );
                    }

                    return false ;
                });
            EditCommand = new DelegateCommand(OnEditCommand,
                () => SelectedItem != null );

            SearchChecked = PeriodChecked= IsFilterButtonsEnable = false;
        }

        public ObservableCollection<SubscriptionTemplateDetail> SubscriptionTemplates
        {
            get
            {
                return subscriptionTemplates;
            }
            set
            {
                // Assigning an equal collection raises no change notification.
                if (Equals(subscriptionTemplates, value))
                {
                    return;
                }

                subscriptionTemplates = value;
                OnPropertyChanged("SubscriptionTemplates");
            }
        }

        public SubscriptionTemplateDetail SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                if (Equals(selectedItem, value))
                {
                    return;
                }
                // Both commands' CanExecute checks read SelectedItem, so bound buttons must
                // re-query them after each real change.
                SetProperty(ref selectedItem, value);
                ((DelegateCommand)EditCommand).RaiseCanExecuteChanged();
                ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
            }
        }

        #region Methods

        protected override void LoadData(WellaVoDbContext dbContext)
        {
            if (SubscriptionTemplates == null)
                SubscriptionTemplates = new ObservableCollection<SubscriptionTemplateDetail>();

            // The id is saved before the reload, with 0 meaning nothing was selected, so the same
            // row can be found again in the refreshed list.
            var id = SelectedItem != null ? SelectedItem.Id : 0;

            dbContext.SubscriptionTemplateDetail.Load();

            // The locally tracked entities are merged into the existing collection instance, so
            // views bound to it stay attached.
            MergeLeftToRight(dbContext.SubscriptionTemplateDetail.Local, SubscriptionTemplates);

            if (id > 0 && SubscriptionTemplates != null)
            {
                // SingleOrDefault yields null if the template is gone, and throws if two entries
                // share the id.
                SelectedItem = SubscriptionTemplates.SingleOrDefault(
                    x => x.Id == id);
            }
        }

        public override void ResetViewModel()
        {
            SelectedItem = null;
            SubscriptionTemplates.Clear();
        }

        [CommandSecurity]
        private void OnAddCommand()
        {
            var controller =
                new FormController<SubscriptionTemplate, SubscriptionTemplateForm>();
            controller.ShowDialog();

            LoadViewModel();

        }

        [CommandSecurity]
        private void OnEditCommand()
        {
            if (SelectedItem == null)
                return;

            // The id is read before the dialog opens, so the row can be selected again after the
            // refresh.
            var id = SelectedItem.Id;
            var controller =
                new FormController<SubscriptionTemplate,
                    SubscriptionTemplateForm>(SelectedItem.Id, DataAction.Edit);
            controller.ShowDialog();

            LoadViewModel();

            SelectRow(id);
        }

        private void SelectRow(int id)
        {
            SelectedItem = SubscriptionTemplates.SingleOrDefault(x => x.Id == id);
        }

        [CommandSecurity]
        private void OnDeleteCommand()
        {
            if (SelectedItem == null)
                return;

            // Deletion also goes through the form, opened in Delete mode for the selected id;
            // afterwards the list is reloaded without selecting a row by hand.
            var ctrl =
                new FormController<SubscriptionTemplate,
                    SubscriptionTemplateForm>(SelectedItem.Id, DataAction.Delete);
            ctrl.ShowDialog();

            LoadViewModel();

        }


        #endregion Methods
    }
}
