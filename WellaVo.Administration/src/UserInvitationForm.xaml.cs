/*
 * Hosts the user invitation dialog. Each request gets a new window, and the view model MEF imports
 * is kept as DataContext and read back through an as-cast.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for UserInvitationForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UserInvitationForm : BaseWindow
    {
        public UserInvitationForm()
        {
            InitializeComponent();
        }

        [Import]
        public UserInvitationFormViewModel ViewModel
        {
            get { return DataContext as UserInvitationFormViewModel; }
            set { DataContext = value; }
        }
    }
}
