/*
 * Bit flags for matched address parts; OR-ing City and ZipCode gives 10.
 */
using System;

namespace WellaVo.Infrastructure
{
    [Flags]
    public enum ApiAddressMatch
    {
        None = 0,
        Address = 1,
        City = 2,
        Country = 4,
        ZipCode = 8,
        AdministrativeAreaLevel1 = 16,
        AdministrativeAreaLevel2 = 32
    }
}
