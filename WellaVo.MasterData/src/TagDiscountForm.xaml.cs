/*
 * WPF window that MEF creates anew for each import; MEF injects its view model, which is stored
 * only as the DataContext.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows;


namespace WellaVo.MasterData
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TagDiscountForm : BaseWindow
    {
        public TagDiscountForm()
        {
            InitializeComponent();
        }

        [Import]
        public TagDiscountFormViewModel ViewModel
        {
            get
            {
                // Returns null when DataContext holds any other type.
                return DataContext as TagDiscountFormViewModel;
            }
            set
            {
                DataContext = value;
            }
        }
    }
}
