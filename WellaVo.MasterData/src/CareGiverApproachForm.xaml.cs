/*
 * Window for caregiver approach data, which MEF creates as a fresh instance on each request; the
 * imported view model is stored as DataContext, so the XAML bindings resolve against it.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.MasterData
{
    /// <summary>
    /// Interaction logic for CareGiverApproachForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CareGiverApproachForm :
        BaseWindow
    {
        public CareGiverApproachForm()
        {
            InitializeComponent();
        }

        [Import]
        public CareGiverApproachFormViewModel ViewModel
        {
            // Yields null if DataContext holds another type.
            get { return this.DataContext as CareGiverApproachFormViewModel; }
            set { this.DataContext = value; }
        }
    }
}
