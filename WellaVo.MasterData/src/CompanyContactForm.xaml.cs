using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace WellaVo.MasterData
{
    /// <summary>
    /// Interaction logic for CompanyContactForm.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class CompanyContactForm
    {
        /// <summary>
        /// Imported through MEF and kept only as DataContext, so the getter returns null when
        /// DataContext holds anything else.
        /// </summary>
        [Import]
        public CompanyContactFormViewModel ViewModel
        {
            get { return DataContext as CompanyContactFormViewModel; }
            set { DataContext = value; }
        }

        public CompanyContactForm()
        {
            InitializeComponent();
        }

        private void RadAutoCompleteBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A removed item with no added item clears the address and returns.
            if (e.RemovedItems != null && e.RemovedItems.Count > 0 && (e.AddedItems == null || e.AddedItems.Count == 0))
            {
                ViewModel.SetAddress(null);
                return;
            }
            // Reached when nothing was removed or an item was added. A first added item that isn't a
            // CompanyAddress sets null.
            ViewModel.SetAddress(e.AddedItems[0] as CompanyAddress);
        }
    }
}
