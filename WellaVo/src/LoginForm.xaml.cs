/*
 * Hosts the login view model. It gives the view model a back-reference to this window, a close
 * callback and both password box controls. Editing a password sets the view model's
 * IsPasswordChanged flag, and checking the check box switches the view model to screen 1 and
 * reruns InitInterface.
 */
using System.ComponentModel.Composition;
using System.Windows;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;

namespace WellaVo
{
    /// <summary>
    ///     Interaction logic for LoginForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class LoginForm
    {
        public LoginForm()
        {
            InitializeComponent();
        }

        [Import]
        public LoginFormViewModel ViewModel
        {
            get => DataContext as LoginFormViewModel;
            set
            {
                SetViewModel(value);
                // The password boxes are assigned after SetViewModel because these assignments go
                // through the getter, which reads DataContext.
                ViewModel.Password1 = this.PasswordBox1;
                ViewModel.Password2 = this.PasswordBox2;
            }
        }

        private void SetViewModel(LoginFormViewModel value)
        {
            DataContext = value;

            if (value != null) value.Parent = this;
            value.CloseAction = () => Close();
        }
        
        private void Password_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.IsPasswordChanged = true;
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            ViewModel.ScreenIndex = 1;
            ViewModel.InitInterface();
        }
    }
}
