/*
 * Window code-behind, exported through MEF with a new instance per import: the injected view model
 * becomes the DataContext, and any expander the user collapses is reopened.
 */
using WellaVo.Infrastructure;
using System.Windows;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows;
using Microsoft.Practices.Prism.Mvvm;

namespace WellaVo.Sales {
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ItemForm : BaseWindow {
        public ItemForm() {
            this.InitializeComponent();
        }

        [Import]
        public ItemFormViewModel ViewModel {
            // Yields null if the DataContext holds anything other than an ItemFormViewModel.
            get { return this.DataContext as ItemFormViewModel; }
            set { this.DataContext = value; }
        }

        void RadExpander_Collapsed(object sender, RadRoutedEventArgs e) {
            RadExpander expander = e.OriginalSource as RadExpander;
            // Collapse events from sources that are not RadExpanders are ignored.
            if (expander == null) return;
            // Reopening at once keeps the expander's content always visible.
            expander.IsExpanded = true;
        }
    }
}
