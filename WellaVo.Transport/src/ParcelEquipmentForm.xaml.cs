/*
 * Code-behind for the modal window that edits a single cargo equipment usage. MEF exports it and
 * creates a new instance for each import. The imported view model becomes the window's
 * DataContext. A collapse handler keeps the window's expanders open.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

using Telerik.Windows;
using Telerik.Windows.Controls;
using System.Windows.Controls;
using WellaVo.Data.Models;
using Microsoft.Practices.Prism.Commands;
using WellaVo.Resources;
using System.Windows;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.Validation;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Transport
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ParcelEquipmentForm : BaseWindow
    {
        public ParcelEquipmentForm()
        {
            InitializeComponent();
        }

        [Import]
        public ParcelEquipmentFormViewModel ViewModel
        {
            // Returns null when the DataContext holds anything other than a
            // ParcelEquipmentFormViewModel.
            get { return DataContext as ParcelEquipmentFormViewModel; }

            set { DataContext = value; }
        }

        private void RadExpander_Collapsed(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            // Events whose original source is not a RadExpander are ignored. Any expander that
            // collapses is expanded again at once, so its content stays visible.
            var expander = e.OriginalSource as RadExpander;
            if (expander == null) return;
            expander.IsExpanded = true;
        }
    }
}
