namespace WellaVo.MasterData
{
    /// <summary>
    /// Numbers (Category.No) of the item categories (CategoryTypeEnum.Item) that this module
    /// creates items in; regular items are CategoryEnums.ItemCategoriesNo.Regular.
    /// </summary>
    public enum CategoryItem
    {
        Service = 2
    }
}
