using System.Windows;
using System.Windows.Controls;

namespace WellaVo
{
    /// <summary>
    /// The password field of the login and DocuWare login forms: the view models read and set its
    /// Password, and the login form listens to PasswordChanged.
    /// </summary>
    public class IconTextBoxControl : UserControl
    {
        private readonly PasswordBox passwordBox = new PasswordBox();

        public IconTextBoxControl()
        {
            this.Content = this.passwordBox;
        }

        public event RoutedEventHandler PasswordChanged
        {
            add { this.passwordBox.PasswordChanged += value; }
            remove { this.passwordBox.PasswordChanged -= value; }
        }

        public string Password
        {
            get { return this.passwordBox.Password; }
            set { this.passwordBox.Password = value; }
        }
    }
}
