/*
 * A new window is made per MEF request, and the imported view model lives only in DataContext.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Windows.Threading;
using Telerik.Windows.Controls;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UiResourcesForm : BaseWindow
    {
        public UiResourcesForm()
        {
            // Loads the XAML markup, which happens before MEF sets ViewModel, since property
            // imports are filled after construction.
            InitializeComponent();
        }

        [Import]
        public UiResourcesFormViewModel ViewModel
        {
            get
            {
                return DataContext as UiResourcesFormViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
    }
}
