using System.ComponentModel.Composition;
using System.Windows.Controls;

using WellaVo.Infrastructure;

namespace WellaVo.MasterData
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class CareGiverContactForm : BaseWindow
    {
        public CareGiverContactForm()
        {
            InitializeComponent();
        }

        [Import]
        public CareGiverContactFormViewModel ViewModel
        {
            get { return DataContext as CareGiverContactFormViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// When the change removes anything, the address is cleared, even if an item was also added
        /// in the same change.
        /// </summary>
        private void RadAutoCompleteBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems != null && e.RemovedItems.Count > 0)
            {
                ViewModel.SetAddress(null);
            }
            else
            {
                // If the added item is not a CompanyAddress, "as" gives null and the address is
                // cleared.
                ViewModel.SetAddress(e.AddedItems[0] as Data.Models.CompanyAddress);
            }
        }
    }
}
