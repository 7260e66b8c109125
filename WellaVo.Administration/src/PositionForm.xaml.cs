/*
 * Hosts the position dialog. Each request builds its own window, and the imported
 * PositionFormViewModel becomes the DataContext its bindings work against.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for PositionForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class PositionForm : BaseWindow
    {
        public PositionForm()
        {
            InitializeComponent();
        }

        [Import]
        public PositionFormViewModel ViewModel
        {
            get { return DataContext as PositionFormViewModel; }
            set { DataContext = value; }
        }
    }
}
