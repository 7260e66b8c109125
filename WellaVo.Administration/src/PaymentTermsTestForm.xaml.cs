/*
 * Hosts the payment terms test dialog in a new, unshared window each time. The MEF-imported view
 * model is held as DataContext so that the XAML bindings read from it.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for PaymentTermsTestForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class PaymentTermsTestForm : BaseWindow
    {
        public PaymentTermsTestForm()
        {
            InitializeComponent();
        }

        [Import]
        public PaymentTermsTestFormViewModel ViewModel
        {
            get { return DataContext as PaymentTermsTestFormViewModel; }
            set { DataContext = value; }
        }
    }
}
