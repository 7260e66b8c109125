/*
 * Code-behind for a user control whose constructor only builds the control's XAML-defined content.
 */
namespace WellaVo.MasterData
{
    using System.Windows.Controls;

    public partial class CompanyBankAccountControl : UserControl
    {
        public CompanyBankAccountControl()
        {
            InitializeComponent();
        }
    }
}
