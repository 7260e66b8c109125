/*
 * Shared MEF-exported document pane whose imported view model becomes its DataContext, receives
 * the pane's grid and is then loaded.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace WellaVo.IncomingInvoices
{
    /// <summary>
    /// Interaction logic for IncomingInvoicesPane.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("IncomingInvoicesPane")]
    public partial class IncomingInvoicesPane : DocumentPaneBase
    {
        public IncomingInvoicesPane()
        {
            InitializeComponent();
        }
        [Import]
        public IncomingInvoicesPaneViewModel ViewModel
        {
            get { return DataContext as IncomingInvoicesPaneViewModel; }
            set
            {
                // The getter reads the view model back from DataContext, so this assignment must
                // come before the two calls below.
                DataContext = value;
                // GridView is the XAML-named grid, created by InitializeComponent in the
                // constructor, which runs before MEF sets this import.
                ViewModel.GridView = GridView;
                ViewModel.LoadViewModel();
            }
        }
    }
}
