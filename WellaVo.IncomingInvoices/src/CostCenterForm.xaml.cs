/*
 * A WPF window that MEF exports as a non-shared part, so each import creates a new instance; MEF
 * injects its view model, which is stored as the DataContext for the XAML bindings.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WellaVo.Infrastructure;

namespace WellaVo.IncomingInvoices
{
    /// <summary>
    /// Interaction logic for CostCenterForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CostCenterForm : BaseWindow
    {
        public CostCenterForm()
        {
            InitializeComponent();
        }
        [Import]
        public CostCenterFormViewModel ViewModel  
        {
            // Returns null when DataContext holds anything other than a CostCenterFormViewModel,
            // because of the as cast.
            get { return DataContext as CostCenterFormViewModel; }
            set { DataContext = value; }
        }
    }    
}
