namespace WellaVo.Data.Models
{
    /// <summary>
    /// The offer statuses under the name the vehicle documents use (categories of
    /// CategoryTypeEnum.QUOTE_STATUS, which is OfferStatus).
    /// </summary>
    public enum QuoteStatusEnum
    {
        Open = OfferStatusEnum.Open
    }
}
