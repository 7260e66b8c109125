/*
 * Hosts the custom domain dialog. Each request gets its own window, and the imported
 * DomainFormViewModel becomes its DataContext for the XAML bindings.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for DomainForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class DomainForm : BaseWindow
    {
        public DomainForm()
        {
            InitializeComponent();
        }

        [Import]
        public DomainFormViewModel ViewModel
        {
            get { return DataContext as DomainFormViewModel; }
            set { DataContext = value; }
        }
    }
}
