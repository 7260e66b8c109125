using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for UserForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UserForm : BaseWindow
    {
        public UserForm()
        {
            InitializeComponent();
        }

        [Import]
        public UserFormViewModel ViewModel
        {
            get { return DataContext as UserFormViewModel; }
            set { DataContext = value; }
        }
    }
}
