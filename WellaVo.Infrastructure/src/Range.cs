using System;
using System.Collections.Generic;
using System.Linq;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Class Range, represents a range of numeric values via the properties LowerBound and UpperBound.
    /// </summary>
    public class Range : IComparable
    {
        /// <summary>
        /// Permissible difference between two double values.
        /// </summary>
        private const double PermissibleDifferenceDoubleValue = 0.1;

        /// <summary>
        /// Permissible difference between two integer values.
        /// </summary>
        private const double PermissibleDifferenceIntegerValue = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="Range"/> class.
        /// </summary>
        private Range() { }

        /// <summary>
        /// Gets or sets the name of the range.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the lower bound.
        /// </summary>
        /// <value>The lower bound.</value>
        public double LowerBound { get; set; }

        /// <summary>
        /// Gets or sets the upper bound.
        /// </summary>
        /// <value>The upper bound.</value>
        public double UpperBound { get; set; }

        /// <summary>
        /// Determines whether a number is contained in the specified range list.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <param name="rangeList">The range list.</param>
        /// <returns><c>true</c> if the number is contained in the specified range list, <c>false</c> otherwise.</returns>
        public static bool Contains(double number, List<Range> rangeList)
        {
            // Bounds are inclusive at both ends; an empty list gives false.
            foreach (Range range in rangeList)
            {
                if (number >= range.LowerBound && number <= range.UpperBound)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Creates a new Range.
        /// </summary>
        /// <param name="lowerBound">The lower bound.</param>
        /// <param name="upperBound">The upper bound.</param>
        /// <param name="name">The name.</param>
        /// <returns>Range.</returns>
        public static Range Create(double lowerBound, double upperBound, string name = null)
        {
            // Swaps the bounds when they are given in the wrong order, so LowerBound <= UpperBound
            // always holds for created ranges.
            return new Range() { LowerBound = Math.Min(lowerBound, upperBound), UpperBound = Math.Max(lowerBound, upperBound), Name = name };
        }

        /// <summary>
        /// Gets a list of gaps between mainRange and rangeList.
        /// </summary>
        /// <param name="rangeList">The range list.</param>
        /// <param name="mainRange">The main range.</param>
        /// <returns>List{Range}.</returns>
        public static Dictionary<Range, Range> HasGap(List<Range> rangeList, Range mainRange)
        {
            // Null or empty input gives null, the same as finding no gap.
            if (rangeList == null || mainRange == null || !rangeList.Any())
            {
                return null;
            }

            // Each entry pairs the range just before a gap with the range just after it. The main
            // range acts as the outer neighbour at either end.
            Dictionary<Range, Range> dic = new Dictionary<Range, Range>();

            // Sorts the caller's list in place by lower bound, then upper bound.
            rangeList.Sort();

            //do not inclusive mainRange.LowerBound into the check.(e.g. range is [0,0] and the mainRange is [0,255], so gap is [1,255]).

            double gap = Math.Round(rangeList[0].LowerBound - mainRange.LowerBound, 1);
            // After rounding to one decimal, a gap with a fractional part may be at most 0.1 and a
            // whole gap at most 1. For example, [0,5] to [6,9] has gap 1 and is continuous, but
            // [0,5] to [7,9] has gap 2.
            bool isFloat = Math.Abs(gap - ((int)gap)) > 0;
            var bool1 = isFloat && gap > PermissibleDifferenceDoubleValue;
            var bool2 = !isFloat && gap > PermissibleDifferenceIntegerValue;

            if (bool1 || bool2)
            {
                dic.Add(mainRange, rangeList[0]);
            }

            // The range reaching highest, which is not the last one when a longer range covers it.
            Range lastRange = rangeList.OrderBy(x => x.UpperBound).Last();


            //do not inclusive mainRange.UpperBound into the check.(e.g. range is [255,255] and the mainRange is [0,255], so gap is [0,254]).
            gap = Math.Round(mainRange.UpperBound - lastRange.UpperBound, 1);
            isFloat = Math.Abs(gap - ((int)gap)) > 0;
            var bool3 = isFloat && gap > PermissibleDifferenceDoubleValue;
            var bool4 = !isFloat && gap > PermissibleDifferenceIntegerValue;

            if (bool3 || bool4)
            {
                // The key check stops a throw when the last range is also the first one and that
                // key is already present.
                if (!dic.ContainsKey(lastRange))
                dic.Add(lastRange, mainRange);
            }

            // Each range is measured from the range reaching highest before it, so a long range
            // covers the later ranges that lie inside it.
            Range reachRange = rangeList[0];
            for (int i = 0; i < rangeList.Count - 1; i++)
            {
                if (rangeList[i].UpperBound > reachRange.UpperBound)
                {
                    reachRange = rangeList[i];
                }

                var gapDouble = Math.Round(rangeList[i + 1].LowerBound - reachRange.UpperBound, 1);
                var isIntergerBetweenGap = Math.Abs(gapDouble - ((int)gapDouble)) > 0;
                // Dictionary keys use Range.Equals, so a range with the same bounds as one already
                // added is skipped.
                if (((!isIntergerBetweenGap && gapDouble > PermissibleDifferenceIntegerValue) 
                    || (isIntergerBetweenGap && gapDouble > PermissibleDifferenceDoubleValue))
                    && !dic.ContainsKey(reachRange))
                {
                    dic.Add(reachRange, rangeList[i + 1]);
                }
            }

            // An empty result comes back as null, not as an empty dictionary.
            return dic.Any() ? dic : null;
        }

        /// <summary>
        /// Gets a list of ranges that have intersection with mainRange.
        /// </summary>
        /// <param name="rangeList">The range list.</param>
        /// <param name="mainRange">The main range.</param>
        /// <param name="inclusiveMainLowerBound">if set to <c>true</c> [inclusive main lower bound].</param>
        /// <param name="inclusiveMainUpperBound">if set to <c>true</c> [inclusive main upper bound].</param>
        /// <returns>List{Range}.</returns>
        public static Dictionary<Range, Range> HasIntersection(List<Range> rangeList, Range mainRange, bool inclusiveMainLowerBound = true, bool inclusiveMainUpperBound = true)
        {
            if (rangeList == null || mainRange == null || !rangeList.Any())
            {
                return null;
            }

            Dictionary<Range, Range> dic = new Dictionary<Range, Range>();

            // Sorts the caller's list in place.
            rangeList.Sort();

            var firstRange = rangeList[0];

            var gap = Math.Round(firstRange.LowerBound - mainRange.LowerBound, 1);
            bool isFloat = Math.Abs(gap - ((int)gap)) > 0;
            var comparePointOfGap = firstRange.LowerBound.CompareTo(mainRange.LowerBound);
            // With inclusiveMainLowerBound, the first range is flagged only when it starts below
            // the main lower bound. Without it, starting exactly on that bound is flagged too.
            // Only the CompareTo result decides; isFloat does not change the outcome.
            var bool1 = isFloat && comparePointOfGap < (inclusiveMainLowerBound ? 0 : 1);
            var bool2 = !isFloat && comparePointOfGap < (inclusiveMainLowerBound ? 0 : 1);

            if (bool1 || bool2)
            {
                dic.Add(mainRange, firstRange);
            }

            Range lastRange = rangeList[rangeList.Count - 1];

            //do not inclusive mainRange.UpperBound into the check.(e.g. range is [255,255] and the mainRange is [0,255], so there isn't an intersection.).
            gap = Math.Round(mainRange.UpperBound - lastRange.UpperBound, 1);
            isFloat = Math.Abs(gap - ((int)gap)) > 0;
            comparePointOfGap = lastRange.UpperBound.CompareTo(mainRange.UpperBound);
            // Mirrors the lower check: flagged when the last range ends above the main upper
            // bound, or exactly on it when inclusiveMainUpperBound is false.
            var bool3 = isFloat && comparePointOfGap > (inclusiveMainUpperBound ? 0 : -1);
            var bool4 = !isFloat && comparePointOfGap > (inclusiveMainUpperBound ? 0 : -1);

            if (bool3 || bool4 )
            {
                if (!dic.ContainsKey(lastRange))
                    dic.Add(lastRange, mainRange);
          }

            for (int i = 0; i < rangeList.Count - 1; i++)
            {
                // Touching counts as overlap here, so [0,5] followed by [5,9] is reported.
                if (rangeList[i + 1].LowerBound - rangeList[i].UpperBound <= 0)
                {
                    if (!dic.ContainsKey(rangeList[i]))
                    {
                        dic.Add(rangeList[i], rangeList[i + 1]);
                    }
                }

            }
            return dic.Any() ? dic : null;
        }

        /// <summary>
        /// Compares the current object with another object of the same type.
        /// </summary>
        /// <param name="obj">An object to compare with this object.</param>
        /// <returns>A value that indicates the relative order of the objects being compared.</returns>
        public int CompareTo(object obj)
        {
            // A null or different-typed object sorts before this one.
            if (obj == null || GetType() != obj.GetType())
            {
                return 1;
            }

            Range otherRange = obj as Range;

            // Equal bounds give 0, so List.Sort treats them as the same place in the order.
            if (Equals(otherRange))
            {
                return 0;
            }

            // Orders by lower bound, then upper bound.
            if (this.LowerBound.CompareTo(otherRange.LowerBound) < 0
                || (this.LowerBound.CompareTo(otherRange.LowerBound) == 0 && this.UpperBound.CompareTo(otherRange.UpperBound) < 0))
            {
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Returns a Boolean value indicating whether the specified double value is contained in the Range.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <returns><c>true</c> if the specified number is contained; otherwise, <c>false</c>.</returns>
        public bool Contains(double number)
        {
            return (this.LowerBound.CompareTo(number) <= 0) && (this.UpperBound.CompareTo(number) >= 0);
        }

        /// <summary>
        /// Returns a Boolean value indicating whether the specified Range object is contained in the Range. 
        /// If one Range is within another Range, the method returns true. A Range contains itself.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <returns><c>true</c> if the specified Range is contained; otherwise, <c>false</c>.</returns>
        public bool Contains(Range range)
        {
            if (range == null)
            {
                return false;
            }

            return (this.LowerBound.CompareTo(range.LowerBound) <= 0) && (this.UpperBound.CompareTo(range.UpperBound) >= 0);
        }

        /// <summary>
        /// Returns a Boolean value indicating whether the specified range has intersection with this range.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <returns><c>true</c> if the specified range has intersection with this range; otherwise, <c>false</c>.</returns>
        public bool HasIntersection(Range range)
        {
            if (range == null)
            {
                return false;
            }

            // Touching bounds count as an intersection, since Contains is inclusive.
            return this.Contains(range.LowerBound) || this.Contains(range.UpperBound) || range.Contains(this.LowerBound) || range.Contains(this.UpperBound);
        }


        /// <summary>
        /// Returns a Boolean value indicating whether the specified range has gap with this range.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <returns><c>true</c> if the specified range has gap with this range; otherwise, <c>false</c>.</returns>
        public bool HasGap(Range range)
        {
            // Only a range placed above this one is measured; one lying wholly below gives a
            // negative gap, so the result is false.
            if (range == null || this.HasIntersection(range))
            {
                return false;
            }

            // Uses the same thresholds as the static HasGap: [0,5] and [6,9] give false, [0,5] and
            // [7,9] give true.
            var gap = Math.Round(range.LowerBound - this.UpperBound, 1);
            bool isFloat = Math.Abs(gap - ((int)gap)) > 0;

            if ((!isFloat && gap.CompareTo(PermissibleDifferenceIntegerValue) > 0) 
                || (isFloat && gap.CompareTo(PermissibleDifferenceDoubleValue) > 0))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns a Boolean value indicating whether the specified double value is between the Range values.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <returns><c>true</c> if the specified number is between the Range values; otherwise, <c>false</c>.</returns>
        public bool IsBetween(double number)
        {
            // Both ends are exclusive, unlike Contains.
            return (this.LowerBound.CompareTo(number) < 0) && (this.UpperBound.CompareTo(number) > 0);
        }

        /// <summary>
        /// Determines whether the specified number is lower.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <returns><c>true</c> if the specified number is lower; otherwise, <c>false</c>.</returns>
        public bool IsLower(double number)
        {
            return this.LowerBound.CompareTo(number) > 0;
        }

        /// <summary>
        /// Determines whether the specified number is upper.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <returns><c>true</c> if the specified number is upper; otherwise, <c>false</c>.</returns>
        public bool IsUpper(double number)
        {
            return this.UpperBound.CompareTo(number) < 0;
        }

        /// <summary>
        /// Two ranges are equal when both bounds match; Name is ignored. Ranges with the same
        /// bounds collide as dictionary keys.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            Range range1 = obj as Range;

            if (range1 == null)
            {
                return false;
            }

            if (this.LowerBound.CompareTo(range1.LowerBound) == 0)
            {
                return this.UpperBound.CompareTo(range1.UpperBound) == 0;
            }

            return false;
        }

        /// <summary>
        /// Uses only the bounds, the same fields as Equals, so equal ranges hash the same. Changing
        /// a bound after a range is used as a dictionary key loses track of that key.
        /// </summary>
        public override int GetHashCode()
        {
            return (unchecked(269 * 47) + this.LowerBound.GetHashCode()) * 47 + this.UpperBound.GetHashCode();
        }
    }
}
