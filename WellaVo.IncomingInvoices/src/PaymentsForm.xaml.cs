/*
 * A WPF window exported to MEF with a non-shared creation policy, so every resolution yields a
 * fresh window whose imported view model becomes the DataContext that the XAML binds to.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WellaVo.Infrastructure;

namespace WellaVo.IncomingInvoices
{
    /// <summary>
    /// Interaction logic for PaymentsForm.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public partial class PaymentsForm : BaseWindow
    {
        public PaymentsForm()
        {
            InitializeComponent();
        }
        [Import]
        public PaymentsFormViewModel ViewModel  
        {
            get { return DataContext as PaymentsFormViewModel; }
            // Assigning the view model replaces DataContext, so the window's bindings re-resolve
            // against it.
            set { DataContext = value; }
        }
    }    
}
