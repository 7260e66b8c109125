/*
 * MEF exports this window, with a new instance per request, and keeps the imported view model as
 * its DataContext for bindings.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Sales
{
    /// <summary>
    /// Interaction logic for ItemTagForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class ItemTagForm : BaseWindow
    {
        public ItemTagForm()
        {
            InitializeComponent();
        }

        [Import]
        public ItemTagFormViewModel ViewModel
        {
            // Returns null when DataContext holds any other type.
            get { return DataContext as ItemTagFormViewModel; }
            set { DataContext = value; }
        }
    }
}
