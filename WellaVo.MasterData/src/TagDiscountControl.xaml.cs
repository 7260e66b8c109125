/*
 * Code-behind whose constructor only loads the control's XAML-defined layout through
 * InitializeComponent.
 */
namespace WellaVo.MasterData
{
    using Telerik.Windows.Controls;

    public partial class TagDiscountControl
    {
        public TagDiscountControl()
        {
            this.InitializeComponent();
        }
    }
}
