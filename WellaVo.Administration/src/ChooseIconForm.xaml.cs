/*
 * MEF-exported window code-behind whose imported view model is stored in, and read back from,
 * DataContext.
 */
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ChooseIconForm
    {
        [Import]
        public ChooseIconFormViewModel ViewModel
        {
            // Yields null when DataContext holds some other type.
            get => DataContext as ChooseIconFormViewModel;
            set => DataContext = value;

        }

        public ChooseIconForm()
        {
            InitializeComponent();
        }
    }
}
