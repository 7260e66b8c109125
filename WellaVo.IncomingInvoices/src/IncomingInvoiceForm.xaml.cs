/*
 * A WPF window that MEF exports as a new instance per import, using its injected view model as the
 * data context for bindings.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows;
using Telerik.Windows.Controls;

namespace WellaVo.IncomingInvoices
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class IncomingInvoiceForm : BaseWindow
    {
        public IncomingInvoiceForm()
        {
            InitializeComponent();
        }

        [Import]
        public IncomingInvoiceFormViewModel ViewModel
        {
            // Returns null if the DataContext holds anything other than this view model type.
            get { return this.DataContext as IncomingInvoiceFormViewModel; }
            set { this.DataContext = value; }
        }
    }
}
