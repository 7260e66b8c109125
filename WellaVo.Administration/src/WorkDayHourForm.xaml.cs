/*
 * A non-shared MEF window, so every import gets its own window, and the imported view model is set
 * as DataContext after construction.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class WorkDayHourForm : BaseWindow
    {
        public WorkDayHourForm()
        {
            InitializeComponent();
        }

        [Import]
        public WorkDayHourFormViewModel ViewModel
        {
            get
            {
                // Returns null, without throwing, until the import has run.
                return DataContext as WorkDayHourFormViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
    }
}
