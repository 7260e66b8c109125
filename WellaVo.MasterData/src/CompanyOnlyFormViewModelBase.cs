namespace WellaVo.MasterData
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Text;

    using WellaVo.Data;
    using WellaVo.Data.Models;
    using WellaVo.Infrastructure;

    using WPFLocalizeExtension.Extensions;

    using TimeZone = WellaVo.Data.Models.TimeZone;

    /// <summary>
    ///     Represents the content companies not used as taketos but as suppliers, are composed and displayed.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public abstract class CompanyOnlyFormViewModelBase : CompanyExtendedFormViewModelBase, IDataErrorInfo
    {
        /// <summary>
        ///     Defines the main contact person of the company.
        ///     Main contact is the lead contact person in a company. Only one contact can be main contact per company.
        /// </summary>
        protected CompanyContact mainContact;
        private ObservableCollection<TimeZone> timeZones;
        private string errorMessage = string.Empty;

        /// <summary>
        ///     Initializes a new instance of the <see cref="CompanyOnlyFormViewModelBase" /> class.
        /// </summary>
        public CompanyOnlyFormViewModelBase()
        {
        }

        public string CompanyName
        {
            get
            {
                return Company.Name;
            }

            set
            {
                // Ordinal comparison stops a re-assignment of the same text from rewriting the
                // address and contact names and from raising change notifications again.
                if (string.Equals(CompanyName, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Company, address and company contact record carry the same name, so all four
                // fields change together; setting Company.Name alone would leave the address and
                // contact record out of step.
                Company.Name = value;
                CompanyAddress.Name = value;
                Contact.FirstName = value;
                Contact.LastName = value;

                // Notification is raised once through the expression overload and once by name, so
                // bindings see CompanyName changed twice per edit.
                OnPropertyChanged(() => CompanyName);
                OnPropertyChanged("CompanyName");
            }
        }

        public string Error
        {
            get 
            {
                return errorMessage;
            }

            set
            {
                if (string.Equals(errorMessage, value, StringComparison.Ordinal))
                {
                    return;
                }

                errorMessage = value;
                OnPropertyChanged("Error");
            }
        }

        public string this[string columnName]
        {
            get
            {
                // Only CompanyName is validated here, by asking the company entity about its Name
                // column; every other column reports no error.
                return columnName switch
                {
                    // Does not allow empty space.
                    "CompanyName" => ((EntityBase)this.Company)["Name"],
                    _ => null,
                };
            }
        }

        public ObservableCollection<TimeZone> TimeZones
        {
            get
            {
                return timeZones;
            }

            set
            {
                if (Equals(timeZones, value))
                {
                    return;
                }

                timeZones = value;
                OnPropertyChanged("TimeZones");
            }
        }

        public bool IsSupplier
        {
            get
            {
                return Company.IsSupplier;
            }

            set
            {
                if (IsSupplier == value)
                {
                    return;
                }

                // Clearing the flag leaves the finance number as it is. Setting it restores the
                // creditor number the company already had, or assigns a new one through
                // SetFinanceNo when it had none.
                Company.IsSupplier = value;

                // Nothing to do.
                if (!value)
                {
                }
                else if (hasCreditorNo)
                {
                    Finance.CreditorNo = originalCreditorNo;
                }
                else
                {
                    SetFinanceNo();
                }

                OnPropertyChanged("IsSupplier");
            }
        }

        /// <summary>
        ///     Initialize the company contact instance from the DbContext with the following specified rule.
        ///     Get only the contact of the instance equal to the current company instance and the contact is
        ///     not retain for temporary and main purposes. <seealso cref="IsCompanyContactInfo" />
        ///     <see cref="InitCompanyContact" />
        /// </summary>
        protected override void InitCompanyContact()
        {
            // SingleOrDefault throws if more than one loaded contact of this company is flagged as
            // company contact info, so at most one such record may exist per company.
            Contact = DbContext.CompanyContact.Local.SingleOrDefault(x => x.CompanyId == Company.Id && x.IsCompanyContactInfo);
        }

        /// <summary>
        ///     Reinitialize the contact list w/c is used for views and show only those data of contact
        ///     has a reference to the current company to be updated and only contacts that are not the company contact info.
        /// </summary>
        protected override void ReloadContactList()
        {
            // The company contact info record is left out so the contact list shows only real
            // contact persons.
            ContactList = new ObservableCollection<CompanyContact>(DbContext.CompanyContact.Local.Where(
                x => x.CompanyId == EditObject.Id && !x.IsCompanyContactInfo));
        }

        /// <summary>
        ///     Displays the contact form.
        /// </summary>
        protected override void DisplayContactDialog(CompanyContact contact, DataAction action)
        {
            // The dialog gets the current main contact so it can handle the one-main-contact rule;
            // if the dialog is cancelled the main contact is left untouched.
            if (!new FormController<CompanyContact, CompanyContactForm>(contact, action, DbContext, EditObject.Id, this.MainContact, contact.IsMainContact).ShowDialog())
            {
                return;
            }

            // Read again from the local cache because the dialog may have moved the main-contact
            // flag to another contact; this throws if two loaded contacts of the company are
            // marked main.
            this.MainContact = DbContext.CompanyContact.Local.SingleOrDefault(x => x.CompanyId == Company.Id && x.IsMainContact);
        }

        protected override void DisplayFinanceForm(DataAction action) =>
            new FormController<CompanyFinance, CompanyFinanceForm>(Finance, action, DbContext, Company.Id).ShowDialog();

        /// <summary>
        ///     Gets the value if main contact is not null and IsMainContact field to true.
        /// </summary>
        public bool HasMainContact
        {
            get
            {
                // The flag is checked as well, since a contact held here may have lost
                // IsMainContact after being edited.
                return MainContact != null && MainContact.IsMainContact;
            }
        }

        /// <summary>
        ///     Gets or sets the main contact person of the company.
        /// </summary>
        public CompanyContact MainContact
        {
            get
            {
                return this.mainContact;
            }

            set
            {
                if (Equals(this.mainContact, value))
                {
                    return;
                }

                // Set the value first.
                this.SetProperty(ref this.mainContact, value);

                // Refresh to update the 'HasMainContact' field.
                this.OnPropertyChanged("HasMainContact");
            }
        }

        /// <summary>
        ///     Initializes data of the current model.
        /// </summary>
        public override void InitModel()
        {
            // The base must run first, because it sets up Contact and Company, which the following
            // steps use.
            base.InitModel();

            // Load all data of time zone.
            DbContext.TimeZone.Load();
            // Local is the tracked collection, so time zones loaded or added later appear in the
            // binding without assigning it again.
            TimeZones = DbContext.TimeZone.Local;

            // Don't allow main contact person.
            Contact.IsMainContact = false;

            // Used for displaying on view contact tab.
            Contact.IsCompanyContactInfo = true;

            // Get the main contact.
            this.MainContact = DbContext.CompanyContact.Local.SingleOrDefault(x => x.CompanyId == Company.Id && x.IsMainContact);
        }

        /// <summary>
        ///     Verifies that all non-nullable object properties are not empty and checks if the main contact has been set. Return false if have not been set.
        /// </summary>
        /// <returns>Value if the model is valid.</returns>
        protected override bool CheckModel() => HasMainContact && base.CheckModel();

        /// <summary>
        ///     Composes the notification error message to be use for informing user.
        /// </summary>
        /// <returns>The message to be displayed.</returns>
        public override string GetNotificationErrorMessage()
        {
            var message = base.GetNotificationErrorMessage();
            // Without a main contact, a localized "Add" and "main contact" line is appended on a
            // new line after the base message, matching the extra rule in CheckModel.
            if (!HasMainContact)
            {
                var errormsg = new StringBuilder(message);
                errormsg.Append(Environment.NewLine);
                errormsg.Append(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Add", null, null)).Append(" ");
                errormsg.AppendLine(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MainContact", null, null));
                message = errormsg.ToString();
            }

            return message;
        }
    }
}
