/*
 * Builds, advances, checks and compares document numbers from a pattern in which quoted text is
 * literal, YYYY or YY, MM and DD are date fields, a run of '#' is the counter, and a '.' inside
 * that run splits off a one-digit sub-counter. The constructor strips the quotes, records the
 * literal ranges, then locates each field once. Every later method works by fixed character
 * positions in strings as long as the stripped pattern. Generating a number copies the literals,
 * writes the padded counter and then overwrites the date fields, while advancing restarts the
 * counter at 1 when a date field differs from the reference date. Parsing helpers return -1 for an
 * absent field and a minimum value for an unparsable one.
 */
namespace WellaVo.NumberSeries
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Text.RegularExpressions;

    public enum DateParts
    {
        Day,
        Month,
        Year
    }
    /// <summary>
    /// Marks one quoted literal by its position and length in the pattern after the quotes are
    /// removed, so the same range applies to every number built from that pattern.
    /// </summary>
    internal class ConstantInfo
    {
        /// <summary>
        /// Poziat unde incepe sirul de caractere constant
        /// </summary>
        public int StartPosition { get; set; }

        /// <summary>
        /// Lungimea sirului de caractere constant
        /// </summary>
        public int Length { get; set; }

        public ConstantInfo(int startPosition, int length)
        {
            this.StartPosition = startPosition;
            this.Length = length;
        }
    }

    /// <summary>
    /// All members other than the constructor read the positions that InitIndeces stores, so they
    /// depend on it having run first.
    /// </summary>
    public class NumberSeriesCalculator
    {
        /// <summary>
        /// Field positions are -1 when the pattern lacks that part; yearLength is 4 or 2 depending
        /// on which year form was searched last.
        /// </summary>
        private int yearStartIndex;
        private int yearLength;
        /// <summary>
        /// Position of the first counter '#' and the width of the main counter, which excludes the
        /// '.' and the sub digit when they are present.
        /// </summary>
        private int decimalMainPartStartIndex;
        private int decimalMainPartLength;
        /// <summary>
        /// Position of the single sub-counter digit, meaningful only while hasDigitSubpart is true.
        /// </summary>
        private int decimalSubPartStartIndex;
        private int dayStartIndex;
        private int monthStartIndex;
        private bool hasDigitSubpart;
        /// <summary>
        /// Quoted literal ranges, consulted so that Y, M, D and '#' characters inside quotes stay
        /// literal text instead of becoming fields.
        /// </summary>
        private List<ConstantInfo> constantInfo = new List<ConstantInfo>();

        public NumberSeriesCalculator(string pattern)
        {
            InitIndeces(pattern);
        }

        /// <summary>
        /// Holds the pattern with its quote characters removed, so its length equals the length of
        /// every number built from it.
        /// </summary>
        public string Pattern { get; private set; }

        /// <summary>
        /// Width of the main counter, for example 4 for ####.#; a counter value with more digits
        /// than this cannot be written into a number.
        /// </summary>
        public int DecimalMainPartLength
        {
            get { return this.decimalMainPartLength; }
        }

        /// <summary>
        /// Order matters: literals are found first so the field searches can skip matches inside
        /// quotes, and the four-Y year search runs before the two-Y one so YYYY is not taken as YY.
        /// </summary>
        public void InitIndeces(string pattern)
        {
            this.Pattern = pattern;
            this.SetConstantIndeces();

            InitIndex(DateParts.Year, "[Y]{4}", 4);

            if (this.yearStartIndex == -1)
            {
                InitIndex(DateParts.Year, "[Y]{2}", 2);
            }


            InitIndex(DateParts.Month, "[M]{2}");

            InitIndex(DateParts.Day, "[D]{2}");

            this.decimalMainPartStartIndex = this.IndexOfCounterChar(false);

            if (this.decimalMainPartStartIndex != -1)
            {
                // Trace for ####.#: first '#' at 0, last at 5, span 6; the '.' lies at offset 4 in
                // the span, so the main width becomes 4 and the sub digit sits at 5.
                this.decimalMainPartLength = this.IndexOfCounterChar(true) - this.decimalMainPartStartIndex + 1;

                var indexOfPoint = this.Pattern.Substring(this.decimalMainPartStartIndex, this.decimalMainPartLength).IndexOf('.');

                this.hasDigitSubpart = (indexOfPoint != -1);

                if (this.hasDigitSubpart)
                {
                    this.decimalMainPartLength = indexOfPoint;
                    this.decimalSubPartStartIndex = this.decimalMainPartStartIndex + indexOfPoint + 1;
                }
            }
        }

        /// <summary>
        /// Initializes the indexes to -1
        /// </summary>
        /// <param name="part">DateParts enum with all possible date parts</param>
        /// <param name="regexPattern">The regex pattern corresponding to the date part in the series pattern</param>
        /// <returns>Returns true if the initialization was successfull, false if not</returns>
        private bool InitIndex(DateParts part, string regexPattern, int yearLength = -1)
        {
            // The field is reset to -1 before the search so an absent part reads as -1; yearLength
            // is stored even when no match follows, so a pattern without a year ends with
            // yearLength 2.
            switch (part)
            {
                case DateParts.Year:
                    this.yearStartIndex = -1;
                    this.yearLength = yearLength;
                    break;
                case DateParts.Month:
                    this.monthStartIndex = -1;
                    break;
                case DateParts.Day:
                    this.dayStartIndex = -1;
                    break;
            }

            bool containsPattern = false;
            foreach (Match match in Regex.Matches(this.Pattern, regexPattern, RegexOptions.IgnoreCase))
            {
                // Only the first match outside a quoted literal is recorded; matches inside
                // literals are skipped, which is why the search is case-insensitive without
                // turning quoted letters into fields.
                if (!IsIndexInsideConstant(match.Index) && !(containsPattern))
                {
                    containsPattern = true;
                    switch (part)
                    {
                        case DateParts.Year:
                            this.yearStartIndex = match.Index;
                            break;
                        case DateParts.Month:
                            this.monthStartIndex = match.Index;
                            break;
                        case DateParts.Day:
                            this.dayStartIndex = match.Index;
                            break;
                    }
                }
                // This is true right after the first outside match is recorded, so the method
                // returns false once a field is found and true only when none is; InitIndeces does
                // not use the result.
                if (!IsIndexInsideConstant(match.Index) & containsPattern)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the first number of a series. Positions not covered by literals, date fields, the
        /// counter or the '.' stay spaces. Example: pattern "INV"#### with startNumber 1 gives
        /// INV0001.
        /// </summary>
        public string StartNumberSequence(int startNumber = 1, DateTime? startDate = null)
        {
            int patternLength = this.Pattern.Length;
            string resultString = new string(' ', patternLength);
            char[] result = resultString.ToCharArray();


            this.SetConstantValue(result);

            var decimalValue = startNumber.ToString();
            // A startNumber with more digits than the counter width, or a pattern with no counter,
            // gives a negative count, and new string throws ArgumentOutOfRangeException.
            var missingZerosNo = this.decimalMainPartLength - decimalValue.Length;
            decimalValue = new string('0', missingZerosNo) + decimalValue;

            for (int index = 0; index < this.decimalMainPartLength; ++index)
            {
                result[this.decimalMainPartStartIndex + index] = decimalValue[index];
            }

            // The sub-counter starts at 1 whatever startNumber is.
            if (this.hasDigitSubpart)
            {
                result[this.decimalSubPartStartIndex - 1] = '.';
                result[this.decimalSubPartStartIndex] = '1';
            }

            // Date fields come from startDate, or from today when it is null.
            this.SetYearValue(result, startDate);
            this.SetMonthValue(result, startDate);
            this.SetDayValue(result, startDate);

            return new string(result);
        }

        /// <summary>
        /// The counter is advanced before the date fields are rewritten because PrepareNumber
        /// compares the old date fields with today to decide on a restart; the result always
        /// carries today's date.
        /// </summary>
        public string GetNextNumber(string number, int incrementBy = 1, bool incrementMainPart = true)
        {
            var result = number.ToCharArray();

            this.SetNextDigitValue(result, incrementBy, incrementMainPart);
            this.SetYearValue(result);
            this.SetMonthValue(result);
            this.SetDayValue(result);

            return new string(result);
        }

        /// <summary>
        /// Same steps as GetNextNumber with pastDate in place of today; the counter restarts at 1
        /// when any date field of number differs from pastDate, and the result carries pastDate.
        /// </summary>
        public string GetNextNumberPastDate(string number, DateTime pastDate, int incrementBy = 1, bool incrementMainPart = true)
        {
            var result = number.ToCharArray();

            this.SetNextDigitValuePastDate(result, incrementBy, incrementMainPart, pastDate);
            this.SetYearValue(result, pastDate);
            this.SetMonthValue(result, pastDate);
            this.SetDayValue(result, pastDate);

            return new string(result);
        }

        /// <summary>
        /// Absent date parts read as -1 and pass, while unparsable or out-of-range parts read as
        /// Int32.MinValue and fail; the last step compares the literals with the pattern text,
        /// ignoring case.
        /// </summary>
        public bool Validate(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
            {
                return false;
            }

            if (number.Length != this.Pattern.Length)
            {
                return false;
            }

            // GetDecimalValue returns -1, not decimal.MinValue, when the pattern has no counter,
            // so such a pattern does not fail at this step.
            if (this.GetDecimalValue(number, true) == decimal.MinValue)
            {
                return false;
            }

            if (this.hasDigitSubpart && this.GetDecimalValue(number, false) == decimal.MinValue)
            {
                return false;
            }

            if (this.GetYearValue(number) == Int32.MinValue)
            {
                return false;
            }

            if (this.GetDayValue(number) == Int32.MinValue)
            {
                return false;
            }

            if (this.GetMonthValue(number) == Int32.MinValue)
            {
                return false;
            }

            if (this.CompareNumbersByString(number, this.Pattern) != 0)
            {
                return false;
            }

            return true;
        }

        // This method returns True if the number series contains days, months or years.
        public bool PatternHasDate()
        {
            return dayStartIndex != -1 || monthStartIndex != -1 || yearStartIndex != -1;
        }


        /// <summary>
        /// This method returns True if the decimal subpart has reached the point where there is no use in incrementing it.
        /// </summary>
        /// <param name="number">Number series</param>
        /// <returns>True/False</returns>
        public bool HasReachedSubPartEnd(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
            {
                throw new Exception("Invalid number");
            }
            // Any character above '8' counts as the end, so for a digit the sub-counter ends at 9,
            // the largest value its one position can hold.
            return !this.hasDigitSubpart || number[this.decimalSubPartStartIndex] > '8';
        }


        /// <summary>
        /// Performs a check to make sure that the string given as Pattern is a correct number series pattern
        /// </summary>
        /// <returns>True if the pattern is valid, false if it's not</returns>
        public bool IsPatternValid()
        {
            // Adds the widths of every recognised part and literal and requires the sum to equal
            // the pattern length, so any unquoted character outside those parts makes the pattern
            // invalid.
            if (string.IsNullOrWhiteSpace(Pattern) || this.decimalMainPartStartIndex == -1)
                return false;

            int patternLength = this.decimalMainPartLength;

            if (this.yearStartIndex != -1)
            {
                patternLength += yearLength;
            }

            if (this.dayStartIndex != -1)
            {
                patternLength += 2;
            }

            if (this.monthStartIndex != -1)
            {
                patternLength += 2;
            }

            foreach (var constantElement in this.constantInfo)
            {
                patternLength += constantElement.Length;
            }

            if (this.hasDigitSubpart)
            {
                // The 2 covers the '.' and one sub digit. Example: ####.# sums 4+2=6 and passes,
                // while ####.## also sums 6 against length 7 and fails.
                patternLength += 2;
            }

            return patternLength == this.Pattern.Length;
        }
        /// <summary>
        /// Compares only the literal ranges, ignoring case, and returns the first nonzero result;
        /// both strings must reach the end of every literal range or Substring throws.
        /// </summary>
        public int CompareNumbersByString(string left, string right)
        {
            foreach(var constElement in constantInfo)
            {
                var leftSubstring = left.Substring(constElement.StartPosition, constElement.Length);
                var rightSubstring = right.Substring(constElement.StartPosition, constElement.Length);
                var result = string.Compare(leftSubstring, rightSubstring, true);

                if (result != 0)
                {
                    return result;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns 1 when right has the larger counter and -1 when left does, main part first and
        /// the sub digit only on a tie. Unparsable counters read as decimal.MinValue and so rank
        /// lowest.
        /// </summary>
        public int CompareNumbersByDecimal(string left, string right)
        {
            var leftValue = this.GetDecimalValue(left, true);
            var rightValue = this.GetDecimalValue(right, true);

            if (rightValue > leftValue)
                return 1;
            if (rightValue < leftValue)
                return -1;

            if (this.hasDigitSubpart)
            {
                leftValue = this.GetDecimalValue(left, false);
                rightValue = this.GetDecimalValue(right, false);

                if (rightValue > leftValue)
                    return 1;
                if (rightValue < leftValue)
                    return -1;
            }

            return 0;
        }

        /// <summary>
        /// Same sign convention as CompareNumbersByDecimal: 1 means right is later. Year is
        /// compared before month and month before day, and a part absent from the pattern (-1) is
        /// skipped. Example: equal years, left month 03, right month 05 gives 1.
        /// </summary>
        public int CompareNumbersByDate(string left, string right)
        {
            int LeftDayValue = this.GetDayValue(left);
            int LeftMonthValue = this.GetMonthValue(left);
            int LeftYearValue = this.GetYearValue(left);
            int RightDayValue = this.GetDayValue(right);
            int RightMonthValue = this.GetMonthValue(right);
            int RightyearValue = this.GetYearValue(right);

            if (RightyearValue != -1 && LeftYearValue != -1 && RightyearValue > LeftYearValue)
            {
                return 1;
            }
            if (RightyearValue != -1 && LeftYearValue != -1 && RightyearValue < LeftYearValue) 
            {
                return -1;
            }
            if (RightMonthValue != -1 && LeftMonthValue != -1 && RightMonthValue > LeftMonthValue)
            {
                return 1;
            }
            if (RightMonthValue != -1 && LeftMonthValue != -1 && RightMonthValue < LeftMonthValue)
            {
                return -1;
            }
            // The day tests name left before right, yet keep the same meaning as the year and
            // month tests: a later right day gives 1.
            if (LeftDayValue != -1 && RightDayValue != -1 && LeftDayValue < RightDayValue)
            {
                return 1;
            }
            if (LeftDayValue != -1 && RightDayValue != -1 && LeftDayValue > RightDayValue)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Checks if the date of the number matches the date of the entry
        /// </summary>
        /// <param name="number">Number to check the date</param>
        /// <param name="date">Date in which was the entry made</param>
        /// <returns>True/False regarding matching results</returns>
        public bool DoesNumberMuchDate(string number, DateTime date)
        {
            // Parts absent from the pattern read as -1 and are ignored in the final test.
            var numberDay = this.GetDayValue(number);
            var numberMonth = this.GetMonthValue(number);
            var numberYear = this.GetYearValue(number);

            var givenYear = date.Year;

            // The given year is shortened from the front to as many digits as the stored year
            // value has, so a two-digit field read as 25 is compared with the last two digits of
            // the year.
            int numberLength = numberYear.ToString().Length;
            int givenDateLength = givenYear.ToString().Length;

            if (numberLength < givenDateLength)
            {
                // An unparsable year reads as Int32.MinValue, whose text is longer than the year,
                // so no trimming happens here and the comparison below fails.
                if (!int.TryParse(givenYear.ToString().Substring(numberLength), out givenYear))
                {
                    return false;
                }
            }

            if ((numberDay != -1 && numberDay != date.Day) || (numberMonth != -1 && numberMonth != date.Month) || (numberYear != -1 && numberYear != givenYear))
            {
                return false;
            }

            return true;
        }

        public void SetMonthValue(char[] number, DateTime? startDate = null)
        {
            // Does nothing when the pattern has no month; otherwise writes two zero-padded digits
            // from startDate or today, for example month 3 becomes 03.
            if (this.monthStartIndex < 0)
            {
                return;
            }
            var decimalValue = DateTime.Today.Month.ToString();

            if (startDate.HasValue)
            {
                decimalValue = startDate.Value.Month.ToString();
            }

            if (decimalValue.Length == 1)
            {
                decimalValue = "0" + decimalValue;
            }
            number[monthStartIndex] = decimalValue[0];
            number[monthStartIndex + 1] = decimalValue[1];
        }

        public void SetDayValue(char[] number, DateTime? startDate = null)
        {
            // Works like SetMonthValue, for the day field.
            if (this.dayStartIndex < 0)
            {
                return;
            }
            var decimalValue = DateTime.Today.Day.ToString();

            if (startDate.HasValue)
            {
                decimalValue = startDate.Value.Day.ToString();
            }

            if (decimalValue.Length == 1)
            {
                decimalValue = "0" + decimalValue;
            }
            number[dayStartIndex] = decimalValue[0];
            number[dayStartIndex + 1] = decimalValue[1];
        }

        public void SetYearValue(char[] number, DateTime? startDate = null)
        {
            if (this.yearStartIndex < 0)
            {
                return;
            }
            var decimalValue = DateTime.Today.Year.ToString();

            if (startDate.HasValue)
            {
                decimalValue = startDate.Value.Year.ToString();
            }

            // A four-digit year written into a two-character field keeps its last two digits by
            // dropping the first two.
            if (decimalValue.Length > this.yearLength)
            {
                decimalValue = decimalValue.Substring(2);
            }

            for (int index = 0; index < yearLength; index++)
            {
                number[index + this.yearStartIndex] = decimalValue[index];
            }
        }

        /// <summary>
        /// Computes the next counter value without writing it: the parsed main part or sub digit
        /// plus increment, or 1 when restartNumber is set and any date field present in number
        /// differs from now.
        /// </summary>
        private decimal PrepareNumber(char[] number, decimal increment, bool restartNumber, bool incrementMainPart)
        {
            var result = new string(number);
            
            var decimalVal = this.GetDecimalValue(result, incrementMainPart);

            // A negative value is a sentinel from GetDecimalValue (no counter, or unparsable text)
            // and is passed through unchanged.
            if (decimalVal < decimal.Zero)
            {
                return decimalVal;
            }

            decimalVal += increment;

            var dayValue = this.GetDayValue(result);
            var monthValue = this.GetMonthValue(result);
            var yearValue = this.GetYearValue(result);

            int nowday = DateTime.Now.Day;
            int nowmonth = DateTime.Now.Month;
            int nowYear = DateTime.Now.Year;
            // For a two-digit year field the current year is cut to its last two digits so it can
            // be compared with the stored value; a four-digit field is compared whole.
            nowYear = nowYear.ToString().Length > yearValue.ToString().Length ? int.Parse(nowYear.ToString().Substring(2)) : nowYear;

            if (restartNumber)
            {
                // Example: pattern MM####, number 030041 read in month 4 gives 1, so the counter
                // restarts instead of becoming 42.
                if (((this.dayStartIndex != -1 && dayValue != nowday) || (this.monthStartIndex != -1 && monthValue != nowmonth) || (this.yearStartIndex != -1 && nowYear != yearValue)))
                {
                    return decimal.One;
                }
            }
            return decimalVal;
        }

        /// <summary>
        /// Like PrepareNumber with pastDate in place of now, and the restart to 1 happens whenever
        /// a present date field differs, with no flag to turn it off.
        /// </summary>
        private decimal PrepareNumberPastDate(char[] number, decimal increment, bool incrementMainPart, DateTime pastDate)
        {
            var result = new string(number);

            var decimalVal = this.GetDecimalValue(result, incrementMainPart);

            if (decimalVal < decimal.Zero)
            {
                return decimalVal;
            }

            decimalVal += increment;

            var dayValue = this.GetDayValue(result);
            var monthValue = this.GetMonthValue(result);
            var yearValue = this.GetYearValue(result);

            int PastDateDay = pastDate.Day;
            int PastDateMonth = pastDate.Month;
            int PastDateYear = pastDate.Year;
            PastDateYear = PastDateYear.ToString().Length > yearValue.ToString().Length ? int.Parse(PastDateYear.ToString().Substring(2)) : PastDateYear;

            if ((this.dayStartIndex != -1 && dayValue != PastDateDay) || (this.monthStartIndex != -1 && monthValue != PastDateMonth) || (this.yearStartIndex != -1 && PastDateYear != yearValue))
            {
                return decimal.One;
            }

            return decimalVal;
        }

        public void SetNextDigitValue(char[] number, int increment, bool incrementMainPart, bool restartNumber = true)
        {
            decimal decimalValue = this.PrepareNumber(number, increment, restartNumber, incrementMainPart);
            // A negative value means there is no counter or it could not be parsed, and number is
            // left unchanged.
            if (decimalValue < decimal.Zero)
            {
                return;
            }
            var result = decimalValue.ToString(System.Globalization.CultureInfo.InvariantCulture);

            // Only the first character of the new value is stored in the one-digit sub slot;
            // HasReachedSubPartEnd reports 9 as the end of that slot.
            if (this.hasDigitSubpart && !incrementMainPart)
            {
                number[this.decimalSubPartStartIndex] = result[0];
                return;
            }

            // Advancing the main part resets the sub digit to 1.
            if (this.hasDigitSubpart && incrementMainPart)
            {
                number[this.decimalSubPartStartIndex] = '1';
            }

            // Left-pads to the counter width, so 42 into #### gives 0042; a value wider than the
            // counter, such as 10000, makes the count negative and new string throws.
            var missingZeroesNo = this.decimalMainPartLength - result.Length;
            result = new string('0', missingZeroesNo) + result;

            for (int index = 0; index < this.decimalMainPartLength; index++)
            {
                number[index + this.decimalMainPartStartIndex] = result[index];
            }
        }

        /// <summary>
        /// Gives the digit count of the next counter value for pastDate, or 0 when the result is
        /// not positive; comparing it with DecimalMainPartLength shows whether the value would fit
        /// before SetNextDigitValuePastDate writes it.
        /// </summary>
        public int GetNextNumberLenght(string number, int increment, bool incrementMainPart, DateTime pastDate)
        {
            decimal decimalValue = this.PrepareNumberPastDate(number.ToCharArray(), increment, incrementMainPart, pastDate);

            if (decimalValue > 0)
            {
                return decimalValue.ToString().Length;
            }
            return 0;
        }

        public void SetNextDigitValuePastDate(char[] number, int increment, bool incrementMainPart, DateTime pastDate, bool restartNumber = true)
        {
            // Mirrors SetNextDigitValue, taking the value from PrepareNumberPastDate.
            decimal decimalValue = this.PrepareNumberPastDate(number, increment, incrementMainPart, pastDate);
            if (decimalValue < decimal.Zero)
            {
                return;
            }
            var result = decimalValue.ToString(System.Globalization.CultureInfo.InvariantCulture);

            if (this.hasDigitSubpart && !incrementMainPart)
            {
                number[this.decimalSubPartStartIndex] = result[0];
                return;
            }

            if (this.hasDigitSubpart && incrementMainPart)
            {
                number[this.decimalSubPartStartIndex] = '1';
            }

            var missingZeroesNo = this.decimalMainPartLength - result.Length;
            result = new string('0', missingZeroesNo) + result;

            for (int index = 0; index < this.decimalMainPartLength; index++)
            {
                number[index + this.decimalMainPartStartIndex] = result[index];
            }
        }

        /// <summary>
        /// Copies each literal from the pattern into the same positions of number, which must reach
        /// the end of every literal range.
        /// </summary>
        public void SetConstantValue(char[] number)
        {
            foreach (var constantElement in this.constantInfo)
            {
                for (int index = 0; index < constantElement.Length; index++)
                {
                    number[constantElement.StartPosition + index] = this.Pattern[constantElement.StartPosition + index];
                }
            }
        }

        /// <summary>
        /// Returns -1 when the pattern has no year and Int32.MinValue when the field is not an
        /// integer; callers tell these apart to skip absent parts.
        /// </summary>
        public int GetYearValue(string number)
        {
            int value = 0;

            if (this.yearStartIndex == -1 || this.yearLength == -1)
            {
                return -1;
            }

            if (!int.TryParse(number.Substring(this.yearStartIndex, this.yearLength), out value))
            {
                return Int32.MinValue;
            }

            return value;
        }

        public int GetDayValue(string number)
        {
            int value = 0;

            if (this.dayStartIndex == -1)
            {
                return -1;
            }

            if (!int.TryParse(number.Substring(this.dayStartIndex, 2), out value))
            {
                return Int32.MinValue;
            }

            // Only the upper bound is checked, so 00 passes as day 0.
            if (value > 31)
            {
                return Int32.MinValue;
            }

            return value;
        }

        public int GetMonthValue(string number)
        {
            int value = 0;

            if (this.monthStartIndex == -1)
            {
                return -1;
            }

            if (!int.TryParse(number.Substring(this.monthStartIndex, 2), out value))
            {
                return Int32.MinValue;
            }

            // Months above 12 are rejected like unparsable text; 00 passes as month 0.
            if (value > 12)
            {
                return Int32.MinValue;
            }

            return value;
        }

        /// <summary>
        /// incrementMainPart selects which counter to read: false reads the single sub digit when
        /// there is one, otherwise the main part is read. Returns -1 when the pattern has no
        /// counter and decimal.MinValue when the text does not parse, both below zero so callers
        /// stop on them.
        /// </summary>
        public decimal GetDecimalValue(string number, bool incrementMainPart)
        {
            decimal value;

            if (this.decimalMainPartStartIndex == -1 || this.decimalMainPartLength == 0)
            {
                return decimal.MinusOne;
            }

            if (!incrementMainPart && this.hasDigitSubpart)
            {
                if (decimal.TryParse(number[this.decimalSubPartStartIndex].ToString(), out value))
                {
                    return value;
                }
                return decimal.MinValue;
            }

            if (!decimal.TryParse(number.Substring(this.decimalMainPartStartIndex, this.decimalMainPartLength), out value))
            {
                return decimal.MinValue;
            }

            return value;
        }

        /// <summary>
        /// Returns the literal texts from the pattern in the order they were found, so the result
        /// is the same for any number passed in.
        /// </summary>
        public List<string> GetConstants(string number)
        {
            var result = new List<string>(this.constantInfo.Count);

            foreach(var constantElement in this.constantInfo)
            {
                var constant = this.Pattern.Substring(constantElement.StartPosition, constantElement.Length);
                result.Add(constant);
            }

            return result;
        }

        /// <summary>
        /// Removes each quote as it is met, so every start and length refers to the stripped
        /// pattern. Trace for "INV"####: the quote at 0 marks start 0 and is removed, the closing
        /// quote then sits at 3, giving length 3 and pattern INV####.
        /// </summary>
        private void SetConstantIndeces()
        {
            constantInfo.Clear();
            StringBuilder constantPattern = new StringBuilder(this.Pattern);

            var insideConstant = false;
            var indexOfStart = 0;
            var length = 0;

            for (int i = 0; i < constantPattern.Length; i++)
            {
                if (constantPattern[i] == '"')
                {
                    if (insideConstant)
                    {
                        length = i - indexOfStart;
                        constantInfo.Add(new ConstantInfo(indexOfStart, length));
                    }
                    else
                    {
                        indexOfStart = i;
                    }
                    constantPattern.Remove(i, 1);
                    insideConstant = !insideConstant;
                }
            }

            this.Pattern = constantPattern.ToString();
        }

        
        /// <summary>
        /// Finds the first or, with last set, the final '#' outside quotes, or -1 when there is
        /// none; InitIndeces treats everything between the two as the counter span.
        /// </summary>
        private int IndexOfCounterChar(bool last)
        {
            int found = -1;
            for (int i = 0; i < this.Pattern.Length; i++)
            {
                if (this.Pattern[i] == '#' && !IsIndexInsideConstant(i))
                {
                    if (!last)
                    {
                        return i;
                    }
                    found = i;
                }
            }
            return found;
        }

        /// <summary>
        /// Ranges are inclusive at both ends, covering start through start+length-1.
        /// </summary>
        private bool IsIndexInsideConstant(int index)
        {
            foreach (var element in constantInfo)
            {
                if (index >= element.StartPosition && index <= element.StartPosition + element.Length - 1)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
