/*
 * View model for the care recipient company form, exported as a non-shared MEF part. It builds on
 * the company form base: a new record is flagged as both client and care recipient, the header
 * comes from the setup table resources, and the contact and finance dialogs it opens are the care
 * recipient variants, shown modally and bound to this form's DbContext.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;

using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.ResourceLoader;

namespace WellaVo.MasterData
{
    /// <summary>
    /// The ViewModel of CareRecipientForm
    /// </summary>
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public class CareRecipientFormViewModel : CompanyFormViewModelBase
    {
        /// <summary>
        /// The default constructor
        /// </summary>
        public CareRecipientFormViewModel():base()
        {
        }

        #region Methods

        /// <summary>
        /// Initializes all none observable Properties
        /// </summary>
        public override void InitModel()
        {
            base.InitModel();
            // Flags are set only when creating, after base initialisation, so editing an existing
            // company keeps its stored values.
            if (this.DataAction == DataAction.New)
            {
                this.EditObject.IsClient = true;
                this.EditObject.IsCareRecipient = true;
            }
        }

        /// <summary>
        /// Set Texts from Selectors
        /// </summary>
        protected override void SetTexts()
        {
            base.SetTexts();
            // If the setup table resources are not loaded yet, the header keeps whatever
            // base.SetTexts assigned.
            if (ResourceLoaderProvider.SetupTableResourceLoader.ResourcesLoaded)
            {
                Header = ResourceLoaderProvider.SetupTableResourceLoader.GetText("CareRecipient");
            }
        }

        protected override void DisplayContactDialog(CompanyContact contact, DataAction action)
        {
            // EditObjectId ties the contact dialog to this company, and ShowDialog blocks until it
            // closes.
            var controller = new FormController<CompanyContact, CareRecipientContactForm>(contact, action, DbContext, EditObjectId, Contact, false);
            controller.ShowDialog();
        }

        protected override void DisplayFinanceForm(DataAction action)
        {
            // The owning key here is Company.Id rather than EditObjectId, and the finance dialog
            // also shares this form's DbContext.
            var controller = new FormController<CompanyFinance, CareRecipientFinanceForm>(Finance, action, this.DbContext, Company.Id);
            controller.ShowDialog();
        }


        #endregion Methods
    }
}
