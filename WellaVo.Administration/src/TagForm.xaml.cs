/*
 * Code-behind for a window that MEF creates anew for each import, with the injected
 * TagFormViewModel set as its DataContext.
 */
using System.Windows.Controls;
using System.ComponentModel.Composition;

using WellaVo.Infrastructure;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TagForm : BaseWindow
    {
        public TagForm()
        {
            InitializeComponent();
        }

        [Import()]
        public TagFormViewModel ViewModel
        {
            // Returns null when DataContext holds anything other than a TagFormViewModel.
            get { return DataContext as TagFormViewModel; }
            set { DataContext = value; }
        }
    }
}
