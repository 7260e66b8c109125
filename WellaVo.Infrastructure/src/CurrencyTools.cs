namespace WellaVo.Infrastructure
{
    using System;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Currency symbols by ISO code, taken from the regions the framework knows.
    /// </summary>
    public static class CurrencyTools
    {
        public static bool TryGetCurrencySymbol(string isoCurrencySymbol, out string symbol)
        {
            symbol = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                .Select(culture => new RegionInfo(culture.Name))
                .Where(region => string.Equals(region.ISOCurrencySymbol, isoCurrencySymbol, StringComparison.OrdinalIgnoreCase))
                .Select(region => region.CurrencySymbol)
                .FirstOrDefault();
            return symbol != null;
        }
    }
}
