/*
 * Code-behind for a non-shared window. It stores its imported view model as DataContext and reads
 * it back with an "as" cast, which yields null for any other type.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for UserSelectForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UserSelectForm : BaseWindow
    {
        public UserSelectForm()
        {
            InitializeComponent();
        }

        [Import]
        public UserSelectFormViewModel ViewModel
        {
            get { return DataContext as UserSelectFormViewModel; }
            set { DataContext = value; }
        }
    }
}
