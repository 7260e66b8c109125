/*
 * A WPF form exported through MEF that shows the view model imported into it; it is non-shared, so
 * each import creates a new form.
 */
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class MeasureUnitsForm
    {
        [Import] public MeasureUnitsFormViewModel ViewModel
        {
            // Yields null if the DataContext holds any other type.
            get => DataContext as MeasureUnitsFormViewModel;
            set => DataContext = value;
        }

        public MeasureUnitsForm()
        {
            InitializeComponent();
        }
    }
}
