/*
 * A WPF help form exported through MEF that shows the view model imported into it; it is
 * non-shared, so each import creates a new form.
 */
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class NrSeriesHelpForm
    {
        [Import] public NrSeriesHelpFormViewModel ViewModel
        {
            // The view model lives only as the DataContext, so bindings and this property always
            // see the same object.
            get => DataContext as NrSeriesHelpFormViewModel;
            set => DataContext = value;
        }

        public NrSeriesHelpForm()
        {
            InitializeComponent();
        }
    }
}
