/*
 * Form view model for company finance data, exported through MEF with a new instance per import.
 * InitModel runs base initialization, then sets IsMainCompany by comparing the edited record's
 * CompanyId with the current company from DbContext, and assigns the discount type list only for
 * other companies.
 */
using System.ComponentModel.Composition;
using WellaVo.Data.Models;
using WellaVo.Data;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.Prism.Commands;
using Telerik.Windows.Controls;

namespace WellaVo.MasterData
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CompanyFinanceFormViewModel : CompanyFinanceExtendedFormViewModelBase
    {
        private bool _isMainCompany;

        public bool IsMainCompany
        {
            get { return _isMainCompany; }
            set
            {
                if (_isMainCompany == value) return;
                _isMainCompany = value;
                OnPropertyChanged("IsMainCompany");
            }
        }

        public override void InitModel()
        {
            base.InitModel();
            Company company = DbContext.GetCurrentCompany();

            IsMainCompany = EditObject.CompanyId == company.Id;

            // For the current company, DiscountTypes keeps whatever value it already had.
            if (!IsMainCompany)
            {
                DiscountTypes = EnumConstants.DiscountTypes;
            }
        }
    }
}
