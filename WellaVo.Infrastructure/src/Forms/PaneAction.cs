/*
 * Tells whether a pane was added or removed; Added is 0.
 */
namespace WellaVo.Infrastructure.Forms
{
    public enum PaneAction
    {
        Added = 0,
        Removed = 1
    }
}
