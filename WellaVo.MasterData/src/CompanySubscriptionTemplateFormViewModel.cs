namespace WellaVo.MasterData
{
    using WellaVo.Data.Models;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using WellaVo.Infrastructure;

    /// <summary>
    /// Company subscription template form view model.
    /// </summary>
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class CompanySubscriptionTemplateFormViewModel : FormViewModelBase<SubscriptionTemplate>
    {
        /// <summary>
        /// Backing field for subscription templates.
        /// </summary>
        private ObservableCollection<SubscriptionTemplate> subscriptionTemplates;

        /// <summary>
        /// Backing field for selected subscription template.
        /// </summary>
        private SubscriptionTemplate selectedSubscriptionTemplate;

        /// <summary>
        /// Gets or sets the subscription templates.
        /// </summary>
        public ObservableCollection<SubscriptionTemplate> SubscriptionTemplates
        {
            get => this.subscriptionTemplates;

            set
            {
                if (Equals(this.subscriptionTemplates, value))
                {
                    return;
                }

                this.subscriptionTemplates = value;
                OnPropertyChanged(nameof(this.SubscriptionTemplates));
            }
        }

        /// <summary>
        /// Gets or sets the selected subscription template.
        /// </summary>
        public SubscriptionTemplate SelectedSubscriptionTemplate
        {
            get => this.selectedSubscriptionTemplate;

            set
            {
                if (Equals(this.selectedSubscriptionTemplate, value))
                {
                    return;
                }

                this.selectedSubscriptionTemplate = value;
                OnPropertyChanged("SelectedSubscriptionTemplate");
            }
        }

        /// <summary>
        /// Init model.
        /// </summary>
        public override void InitModel()
        {
            DialogResult = false;
            // Every template is listed. The customer limit is checked only when the form is
            // confirmed.
            SubscriptionTemplates = new ObservableCollection<SubscriptionTemplate>(DbContext.SubscriptionTemplate.ToList());
        }

        /// <summary>
        /// Save changes.
        /// </summary>
        public override void SaveChanges()
        {
            // With no selection the dialog result stays false and the parameter is left untouched.
            if (this.SelectedSubscriptionTemplate == null)
            {
                return;
            }

            ((SubscriptionTemplate)this.Parameters[0]).Id = this.SelectedSubscriptionTemplate.Id;
            // The chosen template's Id is written back into the first dialog parameter, which the
            // caller reads after a true result.
            DialogResult = true;
        }

        /// <summary>
        /// Determines whether [is model valid].
        /// </summary>
        /// <returns>True or False.</returns>
        protected override bool IsModelValid()
        {
            // Having no selection passes validation here, and SaveChanges then returns without
            // setting a result.
            if (SelectedSubscriptionTemplate != null)
            {
                // Counts distinct customers, so several subscriptions for one customer on this
                // template count once. The customer ids are materialized before Distinct, which
                // runs in memory.
                int customersCount = DbContext.Subscription.Where(x => x.SubscriptionTemplateId == SelectedSubscriptionTemplate.Id).Select(x => x.CustomerId).ToList().Distinct().ToList().Count;
                // Example: with MaximumCustomers 5, four distinct customers pass and five are
                // rejected.
                if (customersCount >= SelectedSubscriptionTemplate.MaximumCustomers)
                {
                    // This message is a fixed English string rather than a localized resource.
                    NotificationService.ShowNotification("The maximum number of customers is reached for the selected subscription template.", "NotificationInvalidData", "InvalidData");
                    return false;
                }
            }

            return true;
        }
    }
}
