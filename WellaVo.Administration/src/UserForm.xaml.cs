using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows;
using Telerik.Windows.Controls;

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

        /// <summary>
        /// A password box is not bindable; its Tag names the view model property it fills.
        /// </summary>
        private void Password_Changed(object sender, RoutedEventArgs e)
        {
            var box = (RadPasswordBox)sender;
            typeof(UserFormViewModel).GetProperty((string)box.Tag).SetValue(this.ViewModel, box.Password);
        }

        private void DocuWarePassword_Changed(object sender, RoutedEventArgs e)
        {
            this.ViewModel.DocuWarePasswordChangedCommand.Execute((RadPasswordBox)sender);
        }
    }
}
