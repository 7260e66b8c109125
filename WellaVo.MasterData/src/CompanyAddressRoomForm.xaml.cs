/*
 * Window for rooms of a company address, which MEF creates anew on each import; its imported view
 * model is kept only in DataContext, where the XAML bindings read it.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.MasterData
{
    /// <summary>
    /// Interaction logic for CompanyAddressRoomForm.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CompanyAddressRoomForm :
        BaseWindow
    {
        public CompanyAddressRoomForm()
        {
            InitializeComponent();
        }

        [Import]
        public CompanyAddressRoomFormViewModel ViewModel
        {
            // Null when DataContext is unset or holds another type.
            get { return this.DataContext as CompanyAddressRoomFormViewModel; }
            set { this.DataContext = value; }
        }
    }
}
