/*
 * Window code-behind that MEF exports, creating a new instance for each import; the injected view
 * model is kept as DataContext so the XAML bindings use it.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;
using Telerik.Windows.Controls;


namespace WellaVo.Administration
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class SelectDirectoryForm : BaseWindow
    {
        public SelectDirectoryForm()
        {
            this.InitializeComponent();
        }

        [Import]
        public SelectDirectoryFormViewModel ViewModel
        {
            // Yields null if DataContext holds a different type.
            get { return this.DataContext as SelectDirectoryFormViewModel; }
            set { this.DataContext = value; }
        }

    }
}
