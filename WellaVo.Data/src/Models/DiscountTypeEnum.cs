/*
 * Only 1 and 2 are defined; default(DiscountTypeEnum) is 0, which names no member.
 */
using System.Data.Entity;

namespace WellaVo.Data.Models
{
    public enum DiscountTypeEnum
    {
        TopDown = 1,
        BottomUp = 2,
    }
}
