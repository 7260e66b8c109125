/*
 * A window exported to MEF as non-shared, with a fresh instance per request and its imported view
 * model held as DataContext.
 */
using System.ComponentModel.Composition;
using System.Windows;
using WellaVo.Infrastructure;

namespace WellaVo.Sales
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class PriceListForm : BaseWindow
    {
        public PriceListForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF sets this import after construction, so the DataContext is empty until composition
        /// finishes.
        /// </summary>
        [Import]
        public PriceListFormViewModel ViewModel
        {
            get => DataContext as PriceListFormViewModel;
            set => DataContext = value;
        }
    }
}
