using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace WellaVo.MasterData
{
    /// <summary>
    /// Interaction logic for CareRecipientContactForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CareRecipientContactForm
        : BaseWindow
    {
        public CareRecipientContactForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF sets this on composition, making the view model the DataContext; the getter yields
        /// null if DataContext holds another type.
        /// </summary>
        [Import]
        public CareRecipientContactFormViewModel ViewModel
        {
            get { return this.DataContext as CareRecipientContactFormViewModel; }
            set { this.DataContext = value; }
        }

        private void RadAutoCompleteBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // No added item clears the address; otherwise the first
            // added item is used, null if not a CompanyAddress.
            if (e.AddedItems == null || e.AddedItems.Count == 0)
            {
                ViewModel.SetAddress(null);
            }
            else
            {
                ViewModel.SetAddress(e.AddedItems[0] as CompanyAddress);
            }
        }
    }
}
