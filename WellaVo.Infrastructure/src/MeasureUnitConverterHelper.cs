/*
 * Compares and converts between measurement unit codes, which are matched case-insensitively after
 * ToLower. The units form separate families: min, h and d; mm, cm, m and km; mg, g, kg and t; l
 * and hl; mm3, cm3 and m3; mm2, cm2 and m2; and pcs on its own. GetConvertConstant holds the
 * factor table and ConvertTo multiplies by it. The bigger and smaller lookups share one private
 * method that orders two units of the same family. Neither path works across families: the factor
 * table answers -1 and the ordering answers null.
 */
using System;

namespace WellaVo.Infrastructure
{
    public static class MeasureUnitConverterHelper
    {
        /// <summary>
        /// Multiplies the value by the factor for the pair; for example, 2.5 from h to min gives
        /// 2.5 × 60 = 150. For a pair that GetConvertConstant does not list, the factor is -1, so
        /// the result is the input with its sign flipped rather than an exception; check the
        /// constant first if that case can arise.
        /// </summary>
        public static decimal ConvertTo(string inputMeasureUnit, string outputMeasureUnit, decimal inputValue)
        {
            return GetConvertConstant(inputMeasureUnit, outputMeasureUnit) * inputValue;
        }
        /// <summary>
        /// Passes true so that the shared method picks the smaller unit; it returns null when the
        /// pair is not in that method's table.
        /// </summary>
        public static string GetTheSmallerMeasureUnit(string measureUnitOne, string MeasureUnitTwo)
        {
            return GetBiggerOrSmallerMeasureUnit(measureUnitOne, MeasureUnitTwo, true);
        }
        /// <summary>
        /// Relies on the optional flag defaulting to false, which selects the bigger unit.
        /// </summary>
        public static string GetTheBiggerMeasureUnit(string measureUnitOne, string MeasureUnitTwo)
        {
            return GetBiggerOrSmallerMeasureUnit(measureUnitOne, MeasureUnitTwo);
        }
        /// <summary>
        /// Each outer case names the first unit, and each inner case names a smaller or bigger unit
        /// of the same family. Example: ("KG", "g", true) is lowered to kg and g, reaches the g
        /// branch under kg and returns "g". Any unit returned is one of the arguments with the
        /// caller's casing, never the lowered copy.
        /// </summary>
        private static string GetBiggerOrSmallerMeasureUnit(string measureUnitOne, string measureUnitTwo, bool smallerValue = false)
        {
            // Equal units, ignoring case, return early with the first argument, so a pair such as
            // pcs and PCS, which has no other branch, still gets an answer. Two null arguments
            // also return null here, before any ToLower call.
            if (string.Compare(measureUnitOne, measureUnitTwo, true) == 0)
            {
                return measureUnitOne;
            }
            // A null first unit that differs from the second throws here. A null second unit
            // throws only inside an outer case that lowers it; an unknown first unit skips the
            // switch and ends at null.
            switch (measureUnitOne.ToLower())
            {
                // Time units, ordered min, h, d. A second unit outside this family falls to the
                // break and so to null.
                case "min":
                    switch (measureUnitTwo.ToLower())
                    {
                        case "h":
                        case "d":
                            // Here min is the smaller unit in both pairs, so the flag alone
                            // decides which argument comes back.
                            return smallerValue ? measureUnitOne : measureUnitTwo;
                    }
                    break;
                case "h":
                    switch (measureUnitTwo.ToLower())
                    {
                        case "min":
                            return smallerValue ? measureUnitTwo : measureUnitOne;
                        case "d":
                            return smallerValue ? measureUnitOne : measureUnitTwo;
                    }
                    break;
                case "d":
                    switch (measureUnitTwo.ToLower())
                    {
                        case "min":
                        case "h":
                            return smallerValue ? measureUnitTwo : measureUnitOne;
                    }
                    break;
                // Length units, ordered mm, cm, m, km.
                case "mm":
                    switch (measureUnitTwo.ToLower())
                    {
                        case "cm":
                        case "m":
                        case "km":
                            return smallerValue ? measureUnitOne : measureUnitTwo;
                    }
                    break;
                case "cm":
                    switch (measureUnitTwo.ToLower())
                    {
                        case "mm":
                            return smallerValue ? measureUnitTwo : measureUnitOne;
                        case "m":
                        case "km":
                            return smallerValue ? measureUnitOne : measureUnitTwo;
                    }
                    break;
                case "m":
                    switch (measureUnitTwo.ToLower())
                    {
                        case "mm":
                        case "cm":
                            return smallerValue ? measureUnitTwo : measureUnitOne;
                        case "km":
                            return smallerValue ? measureUnitOne : measureUnitTwo;
                    }
                    break;
                case "km":
                    switch (measureUnitTwo.ToLower())
                    {
                        case "mm":
                        case "cm":
                        case "m":
                            return smallerValue ? measureUnitTwo : measureUnitOne;
                    }
                    break;
                // pcs has no other unit to compare with: unequal pairs reach null, and equal ones
                // were answered before the switch.
                case "pcs":
                    break;
                // Mass units, ordered mg, g, kg, t.
                case "mg":
                    switch (measureUnitTwo.ToLower())
                    {
                        case "g":
                        case "kg":
                        case "t":
                            return smallerValue ? measureUnitOne : measureUnitTwo;
                    }
                    break;
                case "g":
                    switch (measureUnitTwo.ToLower())
                    {
                        case "mg":
                            return smallerValue ? measureUnitTwo : measureUnitOne;
                        case "kg":
                        case "t":
                            return smallerValue ? measureUnitOne : measureUnitTwo;
                    }
                    break;
                case "kg":
                    switch (measureUnitTwo.ToLower())
                    {
                        case "mg":
                        case "g":
                            return smallerValue ? measureUnitTwo : measureUnitOne;
                        case "t":
                            return smallerValue ? measureUnitOne : measureUnitTwo;
                    }
                    break;
                case "t":
                    switch (measureUnitTwo.ToLower())
                    {
                        case "mg":
                        case "g":
                        case "kg":
                            return smallerValue ? measureUnitTwo : measureUnitOne;
                    }
                    break;
                // Litres and hectolitres form their own family; l is not linked to m3 or to the
                // other cubic units here.
                case "l":
                    switch (measureUnitTwo.ToLower())
                    {
                        case "hl":
                            return smallerValue ? measureUnitOne : measureUnitTwo;
                    }
                    break;
                case "hl":
                    switch (measureUnitTwo.ToLower())
                    {
                        case "l":
                            return smallerValue ? measureUnitTwo : measureUnitOne;
                    }
                    break;
                // Cubic units, ordered mm3, cm3, m3.
                case "mm3":
                    switch (measureUnitTwo.ToLower())
                    {
                        case "cm3":
                        case "m3":
                            return smallerValue ? measureUnitOne : measureUnitTwo;
                    }
                    break;
                case "cm3":
                    switch (measureUnitTwo.ToLower())
                    {
                        case "mm3":
                            return smallerValue ? measureUnitTwo : measureUnitOne;
                        case "m3":
                            return smallerValue ? measureUnitOne : measureUnitTwo;
                    }
                    break;
                case "m3":
                    switch (measureUnitTwo.ToLower())
                    {
                        case "mm3":
                        case "cm3":
                            return smallerValue ? measureUnitTwo : measureUnitOne;
                    }
                    break;
                // Square units, ordered mm2, cm2, m2.
                case "mm2":
                    switch (measureUnitTwo.ToLower())
                    {
                        case "cm2":
                        case "m2":
                            return smallerValue ? measureUnitOne : measureUnitTwo;
                    }
                    break;
                case "cm2":
                    switch (measureUnitTwo.ToLower())
                    {
                        case "mm2":
                            return smallerValue ? measureUnitTwo : measureUnitOne;
                        case "m2":
                            return smallerValue ? measureUnitOne : measureUnitTwo;
                    }
                    break;
                case "m2":
                    switch (measureUnitTwo.ToLower())
                    {
                        case "mm2":
                        case "cm2":
                            return smallerValue ? measureUnitTwo : measureUnitOne;
                    }
                    break;
            }
            // Reached for unknown first units, for units of different families and for unequal pcs
            // pairs, for example ("kg", "m").
            return null;
        }
        /// <summary>
        /// Returns the factor that turns a value in the input unit into the output unit. Each
        /// factor is the reciprocal of its reverse; for example, m to cm is 100 and cm to m is
        /// 0.01. Every listed family maps a unit to itself with 1.
        /// </summary>
        public static decimal GetConvertConstant(string inputMeasureUnit, string outputMeasureUnit)
        {
            // An unknown input unit skips straight to -1 without lowering the output unit, and a
            // null input unit throws here.
            switch (inputMeasureUnit.ToLower())
            {
                case "min":
                    switch (outputMeasureUnit.ToLower())
                    {
                        case "min": return 1;
                        // 1 / 60m, 1 / 24m and 1 / 1440m are decimal divisions rounded to decimal
                        // precision, so results through them are close to the exact value but not
                        // always equal to it. The length, mass, volume and area factors are exact
                        // decimal literals.
                        case "h": return 1 / 60m;
                        case "d": return 1 / 1440m;
                    }
                    break;
                case "h":
                    switch (outputMeasureUnit.ToLower())
                    {
                        case "min": return 60;
                        case "h": return 1;
                        case "d": return 1 / 24m;
                    }
                    break;
                case "d":
                    switch (outputMeasureUnit.ToLower())
                    {
                        // One day is 24 × 60 = 1440 minutes, so d to min and min to d both use
                        // 1440.
                        case "min": return 1440;
                        case "h": return 24;
                        case "d": return 1;
                    }
                    break;
                case "mm":
                    switch (outputMeasureUnit.ToLower())
                    {
                        case "mm": return 1;
                        case "cm": return 0.1m;
                        case "m": return 0.001m;
                        case "km": return 0.000001m;
                    }
                    break;
                case "cm":
                    switch (outputMeasureUnit.ToLower())
                    {
                        case "mm": return 10;
                        case "cm": return 1;
                        case "m": return 0.01m;
                        case "km": return 0.00001m;
                    }
                    break;
                case "m":
                    switch (outputMeasureUnit.ToLower())
                    {
                        case "mm": return 1000;
                        case "cm": return 100;
                        case "m": return 1;
                        case "km": return 0.001m;
                    }
                    break;
                case "km":
                    switch (outputMeasureUnit.ToLower())
                    {
                        case "mm": return 1000000;
                        case "cm": return 100000;
                        case "m": return 1000;
                        case "km": return 1;
                    }
                    break;
                case "pcs":
                    switch (outputMeasureUnit.ToLower())
                    {
                        case "pcs": return 1;
                    }
                    break;
                case "mg":
                    switch (outputMeasureUnit.ToLower())
                    {
                        case "mg": return 1;
                        case "g": return 0.001m;
                        case "kg": return 0.000001m;
                        // Each step in the mass chain is a factor of 1000, so mg to t spans three
                        // steps: 0.001³ = 0.000000001.
                        case "t": return 0.000000001m;
                    }
                    break;
                case "g":
                    switch (outputMeasureUnit.ToLower())
                    {
                        case "mg": return 1000;
                        case "g": return 1;
                        case "kg": return 0.001m;
                        case "t": return 0.000001m;
                    }
                    break;
                case "kg":
                    switch (outputMeasureUnit.ToLower())
                    {
                        case "mg": return 1000000;
                        case "g": return 1000;
                        case "kg": return 1;
                        case "t": return 0.001m;
                    }
                    break;
                case "t":
                    switch (outputMeasureUnit.ToLower())
                    {
                        case "mg": return 1000000000;
                        case "g": return 1000000;
                        case "kg": return 1000;
                        case "t": return 1;
                    }
                    break;
                case "l":
                    switch (outputMeasureUnit.ToLower())
                    {
                        case "l": return 1;
                        // One hectolitre is 100 litres, so l to hl is 0.01.
                        case "hl": return 0.01m;
                    }
                    break;
                case "hl":
                    switch (outputMeasureUnit.ToLower())
                    {
                        case "l": return 100;
                        case "hl": return 1;
                    }
                    break;
                case "mm3":
                    switch (outputMeasureUnit.ToLower())
                    {
                        case "mm3": return 1;
                        // Cubic factors are the cube of the length factor: 1 cm is 10 mm, so 1 cm3
                        // is 10³ = 1000 mm3 and mm3 to cm3 is .001.
                        case "cm3": return .001m;
                        case "m3": return .000000001m;
                    }
                    break;
                case "cm3":
                    switch (outputMeasureUnit.ToLower())
                    {
                        case "mm3": return 1000;
                        case "cm3": return 1;
                        case "m3": return .000001m;
                    }
                    break;
                case "m3":
                    switch (outputMeasureUnit.ToLower())
                    {
                        case "mm3": return 1000000000;
                        case "cm3": return 1000000;
                        case "m3": return 1;
                    }
                    break;
                case "mm2":
                    switch (outputMeasureUnit.ToLower())
                    {
                        case "mm2": return 1;
                        // Square factors are the square of the length factor: 1 cm2 is 10² = 100
                        // mm2, so mm2 to cm2 is 0.01.
                        case "cm2": return 0.01m;
                        case "m2": return 0.000001m;
                    }
                    break;
                case "cm2":
                    switch (outputMeasureUnit.ToLower())
                    {
                        case "mm2": return 100;
                        case "cm2": return 1;
                        case "m2": return 0.0001m;
                    }
                    break;
                case "m2":
                    switch (outputMeasureUnit.ToLower())
                    {
                        case "mm2": return 1000000;
                        case "cm2": return 10000;
                        case "m2": return 1;
                    }
                    break;
            }
            // Reached when the input unit is unknown or the output unit is not in the input's
            // family, for example kg to l or pcs to kg.
            return -1;
        }
    }
}
