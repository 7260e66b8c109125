/*
 * A WPF number-series form exported through MEF; each import creates a new form that shows its
 * imported view model. Its expanders cannot be collapsed, because a Collapsed event reopens the
 * expander that raised it.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Telerik.Windows;
using Telerik.Windows.Controls;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class NumberSeriesForm
    {
        [Import] public NumberSeriesFormViewModel ViewModel
        {
            get => DataContext as NumberSeriesFormViewModel;
            set => DataContext = value;
        }

        public NumberSeriesForm()
        {
            InitializeComponent();
        }

        private void RadExpander_Collapsed(object sender, RadRoutedEventArgs e)
        {
            // Uses OriginalSource rather than sender, so the expander that actually collapsed is
            // the one reopened; any other source is ignored.
            if (!(e.OriginalSource is RadExpander expander)) return;
            // Setting this flag straight back keeps the section open after any collapse.
            expander.IsExpanded = true;
        }

    }
}
