/*
 * A new window is built for each MEF request because the part is non-shared, and its imported view
 * model becomes the DataContext, the default source for WPF bindings.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class DepExportForm : BaseWindow
    {
        public DepExportForm()
        {
            InitializeComponent();
        }

        [Import]
        public DepExportFormViewModel ViewModel
        {
            get
            {
                return DataContext as DepExportFormViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
    }

}
