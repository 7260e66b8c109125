namespace WellaVo.Infrastructure
{
    using WellaVo.Data.Models;

    /// <summary>
    /// Represents a factory method for MapItem.
    /// </summary>
    public static class MapItemFactory
    {
        /// <summary>
        /// Creates a specific instance of MapAssetItem based on the given LocationDataInfo configuration.
        /// </summary>
        /// <param name="locationDataInfo">Configuration of LocationDataInfo.</param>
        /// <returns>Instance of specfic type implementing MapAssetItem.</returns>
        public static MapAssetItem CreateMapItem(LocationDataInfo locationDataInfo)
        {
            // Null stays null, so callers must check the result before use.
            if (locationDataInfo == null)
            {
                return null;
            }

            // The provider is checked first, so a row with a known provider is never treated as a
            // cash desk.
            if (locationDataInfo.Provider == TelematicsProvider.Styletronic)
            {
                return new StyletronicMapItem();
            }

            if (locationDataInfo.Provider == TelematicsProvider.TransAm)
            {
                return new TransAmMapItem();
            }

            if (locationDataInfo.Provider == TelematicsProvider.Idem)
            {
                return new IdemMapItem();
            }

            // A cash desk is only a row that has no telematics or TransAm device linked.
            if (locationDataInfo.CashDeskId != null
                && locationDataInfo.TelematicsDeviceId == null
                && locationDataInfo.TransAmId == null)
            {
                return new CashDeskMapItem();
            }

            // Rows that match nothing get no map item.
            return null;
        }
    }
}
