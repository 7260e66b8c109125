/*
 * Pairs a PanelType with an optional Index, which stays null unless set.
 */
namespace WellaVo.Fleet
{
    public class PanelTag
    {
        public PanelType Type { get; set; }
        public int? Index { get; set; }
    }
}
