/*
 * Hosts the payment terms help dialog, created anew for each request. Setting ViewModel stores it
 * as DataContext, and reading it returns null if DataContext holds another type.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for PaymentTermsHelpForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class PaymentTermsHelpForm : BaseWindow
    {
        public PaymentTermsHelpForm()
        {
            InitializeComponent();
        }

        [Import]
        public PaymentTermsHelpFormViewModel ViewModel
        {
            get { return DataContext as PaymentTermsHelpFormViewModel; }
            set { DataContext = value; }
        }
    }
}
