/*
 * Code-behind for a non-shared window. It keeps its imported view model in DataContext and returns
 * null from the getter when DataContext holds another type.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for VatRateForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class VatRateForm : BaseWindow
    {
        public VatRateForm()
        {
            InitializeComponent();
        }

        [Import]
        public VatRateFormViewModel ViewModel
        {
            get { return DataContext as VatRateFormViewModel; }
            set { DataContext = value; }
        }
    }
}
