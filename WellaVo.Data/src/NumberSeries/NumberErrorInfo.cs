/*
 * Values are implicit, 0 to 8 in declaration order, so NoError is 0 and is the default value.
 */
namespace WellaVo.Data.NumberSeries
{
    public enum NumberErrorInfo
    {
        NoError,
        StringsNotMatching,
        RightNumberDateBiggerThenLeftDate,
        LeftNumberDateBiggerThenRightDate,
        RightNumberBiggerThenLeft,
        LeftNumberBiggerThenRight,
        BigToSmall,
        Decimal,
        SameCharacters
    }
}
