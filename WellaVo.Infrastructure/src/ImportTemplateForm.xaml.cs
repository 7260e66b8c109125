/*
 * WPF window exported through MEF, with a new instance per import; MEF injects its view model,
 * which is kept as the DataContext for bindings.
 */
using System.ComponentModel.Composition;
using System.Windows;

namespace WellaVo.Infrastructure
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ImportTemplateForm : BaseWindow
    {
        public ImportTemplateForm()
        {
            InitializeComponent();
        }

        [Import]
        public ImportTemplateFormViewModel ViewModel
        {
            // Yields null when DataContext is unset or holds another type.
            get { return this.DataContext as ImportTemplateFormViewModel; }
            set { this.DataContext = value; }
        }
    }
}
