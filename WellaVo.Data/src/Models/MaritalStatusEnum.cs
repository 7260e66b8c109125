/*
 * Marital states numbered 0 to 6, with None (0) as the default.
 */
using System;
using System.Data.Entity;

namespace WellaVo.Data.Models
{
    public enum MaritalStatusEnum
    {
        None = 0,
        Single = 1,
        MarriedCouple = 2,
        MarriedSeparated = 3,
        Divorced = 4,
        Widowed = 5,
        Other = 6
    }
}
