/*
 * A WPF document pane exported through MEF under the contract name "MeasureUnitsPane". It is
 * shared, so every import gets one instance, and it reloads its imported view model whenever it is
 * activated.
 */
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    [Export("MeasureUnitsPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class MeasureUnitsPane
    {
        [Import] public MeasureUnitsPaneViewModel ViewModel
        {
            get => DataContext as MeasureUnitsPaneViewModel;
            set => DataContext = value;
        }

        public MeasureUnitsPane()
        {
            InitializeComponent();
        }

        private void DocumentPaneBase_Activated(object sender, System.EventArgs e)
        {
            // Runs on every activation, so the view model's data is loaded again each time the
            // pane comes back to the front.
            ViewModel.LoadViewModel();
        }
    }
}
