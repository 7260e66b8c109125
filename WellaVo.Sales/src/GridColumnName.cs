namespace WellaVo.Sales
{
    /// <summary>
    /// Display indexes of the document line grids' first columns: the item number, then the
    /// item description.
    /// </summary>
    public enum GridColumnName
    {
        ItemNumber = 0,
        ItemDescription = 1
    }
}
