/*
 * Choices for an import: none, override all, override prices only, or cancel.
 */
namespace WellaVo.Infrastructure
{
    public enum ImportBehavior
    {
        None = 0,
        OverrideAll = 1,
        OverridePrices = 2,
        Cancel = 3
    }
}
