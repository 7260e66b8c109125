/*
 * Window code-behind that MEF creates fresh for each request, then fills by injecting the view
 * model through ViewModel, which becomes the binding DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace WellaVo.Infrastructure
{
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ImportCompanyTypeForm : BaseWindow
    {
        public ImportCompanyTypeForm()
        {
            InitializeComponent();
        }

        [Import]
        public ImportCompanyTypeFormViewModel ViewModel
        {
            // Yields null whenever DataContext holds another type.
            get { return DataContext as ImportCompanyTypeFormViewModel; }
            set { DataContext = value; }
        }
    }
}
