/*
 * Contract for a map pane view model that can save its quick view.
 */
namespace WellaVo.Infrastructure
{
    public interface IMapPaneViewModel
    {
        void SaveQuickView();
    }
}
