/*
 * Hosts the telematics services category dialog. MEF makes a new window for each request and sets
 * the imported view model, which the window keeps as its DataContext for the XAML bindings.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for TelematicsServicesCategoryForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TelematicsServicesCategoryForm : BaseWindow
    {
        public TelematicsServicesCategoryForm()
        {
            InitializeComponent();
        }

        [Import]
        public TelematicsServicesCategoryFormViewModel ViewModel
        {
            get { return DataContext as TelematicsServicesCategoryFormViewModel; }
            set { DataContext = value; }
        }
    }
}
