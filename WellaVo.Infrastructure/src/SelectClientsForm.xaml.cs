/*
 * Window for choosing clients. Its DataContext is a SelectClientsFormViewModel, and OK stores the
 * checked clients in the view model before closing. Any other way of closing leaves ReturnResult
 * empty.
 */
using System.Windows;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Interaction logic for SelectClientsForm.xaml
    /// </summary>
    public partial class SelectClientsForm : BaseWindow
    {
        public SelectClientsForm()
        {
            this.InitializeComponent();
        }

        public SelectClientsFormViewModel ViewModel
        {
            get { return this.DataContext as SelectClientsFormViewModel; }
            set { this.DataContext = value; }
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            // Accept must run before Close so that ReturnResult is filled when the caller reads it
            // after the window closes.
            this.ViewModel.Accept();
            this.Close();
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
