/*
 * MEF builds a new instance of this window for each import and hands it its view model, which
 * becomes the DataContext that the XAML binds to.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Payments
{
    [PartCreationPolicy(CreationPolicy.NonShared), Export]
    public partial class AccountForm : BaseWindow
    {
        public AccountForm()
        {
            InitializeComponent();
        }

        [Import]
        public AccountFormViewModel ViewModel
        {
            get { return DataContext as AccountFormViewModel; }
            set { DataContext = value; }
        }
    }
}
