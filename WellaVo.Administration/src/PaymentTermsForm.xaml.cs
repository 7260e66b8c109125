/*
 * Hosts the payment terms dialog. Each request gets a new window, and the imported view model is
 * stored in DataContext, from which the ViewModel getter casts it back.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Administration
{
    /// <summary>
    /// Interaction logic for PaymentTermsForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class PaymentTermsForm : BaseWindow
    {
        public PaymentTermsForm()
        {
            InitializeComponent();
        }

        [Import]
        public PaymentTermsFormViewModel ViewModel
        {
            get { return DataContext as PaymentTermsFormViewModel; }
            set { DataContext = value; }
        }
    }
}
