/*
 * Extends the shared company contact form with a list of company names, filled after the base
 * InitModel has run.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using WellaVo.Data.Models;

namespace WellaVo.MasterData
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class CareRecipientContactFormViewModel : CompanyContactFormViewModelBase
    {
        private ObservableCollection<string> companiesNames;

        public ObservableCollection<string> CompaniesNames
        {
            get => companiesNames;
            set
            {
                if (Equals(companiesNames, value)) return;
                companiesNames = value;
                OnPropertyChanged("CompaniesNames");

            }
        }

        public override void InitModel()
        {
            base.InitModel();
            // The names are queried once here and copied into a new collection, so the list does
            // not follow later changes to the Company table.
            CompaniesNames = new ObservableCollection<string>(DbContext.Company.Select(x => x.Name).ToList());
        }
    }
}
