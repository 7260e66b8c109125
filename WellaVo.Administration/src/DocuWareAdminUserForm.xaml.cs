#region Using Directives
using System.ComponentModel.Composition;
using System.Windows;
using WellaVo.Infrastructure;

#endregion


namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for DocuWareAdminUserForm.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class DocuWareAdminUserForm : BaseWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocuWareAdminUserForm"/> class.
        /// </summary>
        public DocuWareAdminUserForm()
        {
            // MEF assigns ViewModel after construction. A new window is created for each request
            // because the part is NonShared.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>
        /// The view model.
        /// </value>
        [Import]
        public DocuWareAdminUserFormViewModel ViewModel
        {
            get
            {
                // Null whenever DataContext has not been set to this view model type.
                return DataContext as DocuWareAdminUserFormViewModel;
            }

            set
            {
                // The view model is held only through DataContext, so replacing DataContext
                // elsewhere makes this property return null.
                DataContext = value;
            }
        }

        /// <summary>
        /// Handles the PasswordChanged event of the RadPasswordBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void RadPasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            this.ViewModel.PasswordChangedCommand.Execute(this.RadPasswordBox);
        }
    }
}
