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
        /// When the change adds nothing, the address is cleared; an item added in the same change
        /// as a removal sets the address.
        /// </summary>
        private void RadAutoCompleteBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems == null || e.AddedItems.Count == 0)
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
