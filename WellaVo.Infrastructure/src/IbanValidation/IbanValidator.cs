/*
 * Validates an IBAN text and returns a StatusData with a pass flag and a message. CheckIban can
 * first strip whitespace and dashes and upper-case the text. It then finds the country by the
 * first two characters and checks the length and that country's regex. Last comes the mod-97
 * check, and the first failed step decides the message.
 */
namespace WellaVo.Infrastructure.IbanValidation
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Checks an IBAN: a known country, that country's length and structure, and the ISO 7064
    /// mod-97 check digits.
    /// </summary>
    public static class IbanValidator
    {
        /// <summary>
        /// Each entry gives the two-letter code, the full IBAN length, an anchored regex of that
        /// country's layout, a flag, and a sample shown when the structure check fails. The lookup
        /// takes the first entry with a matching code, so a code listed twice would only ever use
        /// its first entry.
        /// </summary>
        private static readonly List<IbanData> Countries = new List<IbanData>
        {
            new IbanData("AD", 24, @"^AD[0-9]{2}[0-9]{4}[0-9]{4}[A-Z0-9]{12}$", false, "AD4411111111111111111111"),
            new IbanData("AL", 28, @"^AL[0-9]{2}[0-9]{8}[A-Z0-9]{16}$", false, "AL14111111111111111111111111"),
            new IbanData("AT", 20, @"^AT[0-9]{2}[0-9]{5}[0-9]{11}$", true, "AT291111111111111111"),
            new IbanData("BA", 20, @"^BA[0-9]{2}[0-9]{3}[0-9]{3}[0-9]{8}[0-9]{2}$", false, "BA771111111111111111"),
            new IbanData("BE", 16, @"^BE[0-9]{2}[0-9]{3}[0-9]{7}[0-9]{2}$", true, "BE04111111111111"),
            new IbanData("BG", 22, @"^BG[0-9]{2}[A-Z]{4}[0-9]{4}[0-9]{2}[A-Z0-9]{8}$", true, "BG83AAAA11111111111111"),
            new IbanData("CH", 21, @"^CH[0-9]{2}[0-9]{5}[A-Z0-9]{12}$", false, "CH2211111111111111111"),
            new IbanData("CY", 28, @"^CY[0-9]{2}[0-9]{3}[0-9]{5}[A-Z0-9]{16}$", true, "CY54111111111111111111111111"),
            new IbanData("CZ", 24, @"^CZ[0-9]{2}[0-9]{4}[0-9]{6}[0-9]{10}$", true, "CZ5711111111111111111111"),
            new IbanData("DE", 22, @"^DE[0-9]{2}[0-9]{8}[0-9]{10}$", true, "DE63111111111111111111"),
            new IbanData("DK", 18, @"^DK[0-9]{2}[0-9]{4}[0-9]{9}[0-9]{1}$", true, "DK5611111111111111"),
            new IbanData("EE", 20, @"^EE[0-9]{2}[0-9]{2}[0-9]{2}[0-9]{11}[0-9]{1}$", true, "EE381111111111111111"),
            new IbanData("ES", 24, @"^ES[0-9]{2}[0-9]{4}[0-9]{4}[0-9]{1}[0-9]{1}[0-9]{10}$", true, "ES6011111111111111111111"),
            new IbanData("FI", 18, @"^FI[0-9]{2}[0-9]{3}[0-9]{11}$", true, "FI4411111111111111"),
            new IbanData("FR", 27, @"^FR[0-9]{2}[0-9]{5}[0-9]{5}[A-Z0-9]{11}[0-9]{2}$", true, "FR0811111111111111111111111"),
            new IbanData("GB", 22, @"^GB[0-9]{2}[A-Z]{4}[0-9]{6}[0-9]{8}$", false, "GB53AAAA11111111111111"),
            new IbanData("GI", 23, @"^GI[0-9]{2}[A-Z]{4}[A-Z0-9]{15}$", false, "GI29AAAA111111111111111"),
            new IbanData("GR", 27, @"^GR[0-9]{2}[0-9]{3}[0-9]{4}[A-Z0-9]{16}$", true, "GR9611111111111111111111111"),
            new IbanData("HR", 21, @"^HR[0-9]{2}[0-9]{7}[0-9]{10}$", true, "HR4411111111111111111"),
            new IbanData("HU", 28, @"^HU[0-9]{2}[0-9]{3}[0-9]{4}[0-9]{1}[0-9]{15}[0-9]{1}$", true, "HU21111111111111111111111111"),
            new IbanData("IE", 22, @"^IE[0-9]{2}[A-Z]{4}[0-9]{6}[0-9]{8}$", true, "IE26AAAA11111111111111"),
            new IbanData("IS", 26, @"^IS[0-9]{2}[0-9]{4}[0-9]{2}[0-9]{6}[0-9]{10}$", true, "IS711111111111111111111111"),
            new IbanData("IT", 27, @"^IT[0-9]{2}[A-Z]{1}[0-9]{5}[0-9]{5}[A-Z0-9]{12}$", true, "IT11A1111111111111111111111"),
            new IbanData("LI", 21, @"^LI[0-9]{2}[0-9]{5}[A-Z0-9]{12}$", true, "LI3511111111111111111"),
            new IbanData("LT", 20, @"^LT[0-9]{2}[0-9]{5}[0-9]{11}$", true, "LT271111111111111111"),
            new IbanData("LU", 20, @"^LU[0-9]{2}[0-9]{3}[A-Z0-9]{13}$", true, "LU241111111111111111"),
            new IbanData("LV", 21, @"^LV[0-9]{2}[A-Z]{4}[A-Z0-9]{13}$", true, "LV55AAAA1111111111111"),
            new IbanData("MC", 27, @"^MC[0-9]{2}[0-9]{5}[0-9]{5}[A-Z0-9]{11}[0-9]{2}$", false, "MC8711111111111111111111111"),
            new IbanData("ME", 22, @"^ME[0-9]{2}[0-9]{3}[0-9]{13}[0-9]{2}$", false, "ME79111111111111111111"),
            new IbanData("MK", 19, @"^MK[0-9]{2}[0-9]{3}[A-Z0-9]{10}[0-9]{2}$", false, "MK96111111111111111"),
            new IbanData("MT", 31, @"^MT[0-9]{2}[A-Z]{4}[0-9]{5}[A-Z0-9]{18}$", true, "MT31AAAA11111111111111111111111"),
            new IbanData("NL", 18, @"^NL[0-9]{2}[A-Z]{4}[0-9]{10}$", true, "NL07AAAA1111111111"),
            new IbanData("NO", 15, @"^NO[0-9]{2}[0-9]{4}[0-9]{6}[0-9]{1}$", true, "NO9811111111111"),
            new IbanData("PL", 28, @"^PL[0-9]{2}[0-9]{8}[0-9]{16}$", true, "PL73111111111111111111111111"),
            new IbanData("PT", 25, @"^PT[0-9]{2}[0-9]{4}[0-9]{4}[0-9]{11}[0-9]{2}$", true, "PT24111111111111111111111"),
            new IbanData("RO", 24, @"^RO[0-9]{2}[A-Z]{4}[A-Z0-9]{16}$", true, "RO76AAAA1111111111111111"),
            new IbanData("RS", 22, @"^RS[0-9]{2}[0-9]{3}[0-9]{13}[0-9]{2}$", false, "RS89111111111111111111"),
            new IbanData("SE", 24, @"^SE[0-9]{2}[0-9]{3}[0-9]{16}[0-9]{1}$", true, "SE7311111111111111111111"),
            new IbanData("SI", 19, @"^SI[0-9]{2}[0-9]{5}[0-9]{8}[0-9]{2}$", true, "SI48111111111111111"),
            new IbanData("SK", 24, @"^SK[0-9]{2}[0-9]{4}[0-9]{6}[0-9]{10}$", true, "SK5511111111111111111111"),
            new IbanData("SM", 27, @"^SM[0-9]{2}[A-Z]{1}[0-9]{5}[0-9]{5}[A-Z0-9]{12}$", false, "SM39A1111111111111111111111"),
            new IbanData("TR", 26, @"^TR[0-9]{2}[0-9]{5}[0-9]{1}[A-Z0-9]{16}$", false, "TR721111111111111111111111"),
            new IbanData("UA", 29, @"^UA[0-9]{2}[0-9]{6}[A-Z0-9]{19}$", false, "UA731111111111111111111111111"),
        };

        /// <summary>
        /// With cleanText, spaces and dashes are removed and letters upper-cased first.
        /// </summary>
        public static StatusData CheckIban(string iban, bool cleanText)
        {
            // A null input gives a failed status instead of an exception.
            if (iban == null)
            {
                return new StatusData(false, "No IBAN given");
            }

            // Without cleaning, input such as "de12 3456" fails: the lower-case code finds no
            // country, and the space would also break the length and regex checks. With cleaning
            // it becomes "DE123456".
            if (cleanText)
            {
                // \s removes every kind of whitespace, tabs and line breaks included, not only
                // spaces.
                iban = Regex.Replace(iban, @"[\s-]", string.Empty).ToUpperInvariant();
            }

            // Texts shorter than four characters are reported as an unknown country even when
            // their first two letters are a listed code. The code comparison is case-sensitive, so
            // only upper-case codes match.
            var country = iban.Length < 4 ? null : Countries.FirstOrDefault(x => x.CountryCode == iban.Substring(0, 2));
            if (country == null)
            {
                return new StatusData(false, "Unknown IBAN country");
            }

            // The expected length comes from the country entry, for example 22 for DE, and any
            // other length fails before the regex runs.
            if (iban.Length != country.Lenght)
            {
                return new StatusData(false, string.Format("An IBAN of {0} has {1} characters", country.CountryCode, country.Lenght));
            }

            // The patterns are anchored and use only [A-Z] and [0-9], so lower-case letters or any
            // other characters fail here. This also guarantees that the conversion below only sees
            // digits and upper-case letters.
            if (!Regex.IsMatch(iban, country.RegexStructure))
            {
                return new StatusData(false, string.Format("Wrong IBAN structure, for example {0}", country.Sample));
            }

            // The first four characters move to the end, letters become 10 to 35, and the number
            // must leave 1 when divided by 97; the remainder is taken digit by digit.
            var digits = new StringBuilder();
            // Example: "DE" becomes "1314", because D is 13 and E is 14. A digit adds one digit
            // and a letter adds two, so the string grows longer than the IBAN.
            foreach (var character in iban.Substring(4) + iban.Substring(0, 4))
            {
                digits.Append(char.IsDigit(character) ? (character - '0') : (character - 'A' + 10));
            }

            // Reducing after each digit avoids building a number of dozens of digits, which would
            // not fit any built-in integer type. The remainder stays below 97, so remainder * 10 +
            // 9 is at most 969. Example for "1314": 1, 13, then 131 % 97 = 34, then 344 % 97 = 53.
            var remainder = 0;
            foreach (var digit in digits.ToString())
            {
                remainder = ((remainder * 10) + (digit - '0')) % 97;
            }

            // Only a remainder of exactly 1 means the check digits are correct.
            return remainder == 1 ? new StatusData(true, "Valid IBAN") : new StatusData(false, "Wrong IBAN check digits");
        }
    }
}
