/*
 * Form view model for a company contact, exported through MEF with a new instance per import,
 * exposing IsMainEnable, which InitModel derives from the edited contact after base
 * initialization.
 */
using System.ComponentModel.Composition;
using WellaVo.Data.Models;
using Microsoft.Practices.Prism.ViewModel;
using Telerik.Windows.Controls;

namespace WellaVo.MasterData
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CompanyContactFormViewModel : CompanyContactExtendedViewModelBase
    {
        public CompanyContactFormViewModel()
        {
        }

        private bool _isMainEnable;

        public bool IsMainEnable
        {
            get { return _isMainEnable; }
            set
            {
                if (_isMainEnable == value) return;
                _isMainEnable = value;
                OnPropertyChanged("IsMainEnable");
            }
        }

        public override void InitModel()
        {
            base.InitModel();
            // Runs after base.InitModel; a main contact gets false and any other contact true.
            this.IsMainEnable = !EditObject.IsMainContact;
        }
    }
}
