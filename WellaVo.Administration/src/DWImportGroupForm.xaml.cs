using WellaVo.Infrastructure;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for DWImportGroupForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class DWImportGroupForm : BaseWindow
    {
        public DWImportGroupForm()
        {
            InitializeComponent();
        }

        [Import]
        public DWImportGroupFormViewModel ViewModel
        {
            get { return DataContext as DWImportGroupFormViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// The list's selection is not bindable, so the chosen groups are handed to the view model
        /// here.
        /// </summary>
        private void GroupList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.ViewModel.SelectedGroups = new ObservableCollection<object>(this.GroupList.SelectedItems.Cast<object>());
        }
    }
}
