using WellaVo.Data;
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows;

namespace WellaVo.Administration
{
    [Export]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public partial class BankHolidaysForm : BaseWindow
    {
        public BankHolidaysForm() 
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF sets this on composition, making the view model the DataContext the window binds
        /// against.
        /// </summary>
        [Import]
        public BankHolidaysFormFormViewModel ViewModel
        {
            // Null whenever DataContext holds another type.
            get{ return DataContext as BankHolidaysFormFormViewModel;}
            set { DataContext = value; }
        }
    }
}
