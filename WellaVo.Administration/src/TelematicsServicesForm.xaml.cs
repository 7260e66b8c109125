/*
 * Code-behind for a MEF-exported window that imports a TelematicsServicesSettingFormViewModel and
 * keeps it as DataContext; the getter returns null when DataContext holds another type.
 */
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TelematicsServicesForm
    {
        [Import]
        public TelematicsServicesSettingFormViewModel ViewModel
        {
            get => DataContext as TelematicsServicesSettingFormViewModel;
            set => DataContext = value;

        }

        public TelematicsServicesForm()
        {
            InitializeComponent();
        }
        
    }

    
}
