/*
 * Shows the column chooser window, which takes a GridColumnFormViewModel as its DataContext and
 * has that model validate itself on every column click.
 */
using System.Windows;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Interaction logic for GridColumnForm.xaml, the grid header menu's column chooser.
    /// </summary>
    public partial class GridColumnForm : BaseWindow
    {
        public GridColumnForm()
        {
            this.InitializeComponent();
        }

        public GridColumnFormViewModel ViewModel
        {
            get { return this.DataContext as GridColumnFormViewModel; }
            set
            {
                this.DataContext = value;
                // The view model closes this window through CloseAction, so value must not be
                // null.
                value.CloseAction = this.Close;
            }
        }

        private void ColumnClick(object sender, RoutedEventArgs e)
        {
            this.ViewModel.ValidateModel();
        }
    }
}
