/*
 * A window exported through MEF with a non-shared policy, so each import creates a new instance;
 * its imported view model becomes the DataContext for binding.
 */
using System.ComponentModel.Composition;
using System.Windows;


namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Interaction logic for CategoryChooseForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CategoryChooseForm : BaseWindow
    {
        public CategoryChooseForm()
        {
            InitializeComponent();
        }

        [Import]
        public CategoryChooseFormViewModel ViewModel
        {
            // Returns null if DataContext holds some other type.
            get { return DataContext as CategoryChooseFormViewModel; }
            set { DataContext = value; }
        }
    }
}
