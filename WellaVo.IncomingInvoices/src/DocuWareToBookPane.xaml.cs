/*
 * A shared view, exported under the name "DocuWareToBookPane", that hosts the WebBrowser for the
 * to-book archive queue. When MEF supplies the view model, the setter makes it the DataContext,
 * hands it this view's WebBrowser and starts loading at once. As a result, the browser navigates
 * as soon as composition completes.
 */
using System.ComponentModel.Composition;
using System.Windows;
using WellaVo.Infrastructure;
using Telerik.Windows.Controls.Navigation;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.IncomingInvoices
{
    /// <summary>
    ///     Interaction logic for DocuWareToBookPane.xaml
    /// </summary>
    [Export("DocuWareToBookPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class DocuWareToBookPane : DocumentPaneBase
    {
        public DocuWareToBookPane()
        {
            this.InitializeComponent();
            // Insert code required on object creation below this point.
            RadWindowInteropHelper.SetAllowTransparency(this, false);
        }

        [Import]
        public DocuWareToBookPaneViewModel ViewModel
        {
            get { return this.DataContext as DocuWareToBookPaneViewModel; }
            set
            {
                // The order matters: Browser must be set before LoadViewModel, because LoadData
                // navigates it.
                this.DataContext = value;
                this.ViewModel.Browser = this.WebBrowser;
                ViewModel.LoadViewModel();
            }
        }

        private void WebBrowser_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Refreshes only once a page is loaded, so resizes during startup do nothing.
            if (this.WebBrowser.Document == null)
                return;
            this.WebBrowser.Refresh();
        }

       
    }
}
