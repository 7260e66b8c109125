/*
 * A shared view, exported as "DocuWareToCheckPane", that hosts the WebBrowser for the to-check
 * archive queue. When MEF supplies the view model, the setter makes it the DataContext, gives it
 * this WebBrowser and starts loading immediately.
 */
using System.ComponentModel.Composition;
using System.Windows;
using WellaVo.Infrastructure;
using Telerik.Windows.Controls.Navigation;

namespace WellaVo.IncomingInvoices
{
    /// <summary>
    /// Interaction logic for DocuWareToCheckPane.xaml
    /// </summary>
    [Export("DocuWareToCheckPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class DocuWareToCheckPane : DocumentPaneBase
    {
        public DocuWareToCheckPane()
        {
            this.InitializeComponent();
            // Insert code required on object creation below this point.
            RadWindowInteropHelper.SetAllowTransparency(this, false);
        }

        [Import]
        public DocuWareToCheckPaneViewModel ViewModel
        {
            get { return this.DataContext as DocuWareToCheckPaneViewModel; }
            set
            {
                // Browser must be assigned before LoadViewModel, because LoadData navigates it.
                this.DataContext = value;
                this.ViewModel.Browser = this.WebBrowser;
                ViewModel.LoadViewModel();
            }
        }

        private void WebBrowser_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Reloads the current page after a resize, but only once a document exists.
            if (this.WebBrowser.Document == null)
                return;
            this.WebBrowser.Refresh();
        }
    }
}
