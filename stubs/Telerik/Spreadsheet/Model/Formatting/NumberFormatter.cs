// Stands in for Telerik's spreadsheet number formatting: renders a cell's number through its spreadsheet
// format code, translating the code into a .NET format string for the current culture.
namespace Telerik.Windows.Documents.Spreadsheet.Model.Formatting
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using Telerik.Windows.Documents.Spreadsheet.Formatting.FormatStrings;

    internal static class NumberFormatter
    {
        public static FormatStringType GetFormatType(string formatCode)
        {
            if (string.Equals(formatCode, "General", StringComparison.OrdinalIgnoreCase))
            {
                return FormatStringType.General;
            }

            var code = StripLiterals(SplitSections(formatCode)[0]).ToLowerInvariant();
            if (code.IndexOf('@') >= 0)
            {
                return FormatStringType.Text;
            }

            if (code.IndexOfAny(new[] { 'y', 'd' }) >= 0 || (code.IndexOf('m') >= 0 && code.IndexOfAny(new[] { 'h', 's', '0', '#' }) < 0))
            {
                return FormatStringType.DateTime;
            }

            return code.IndexOfAny(new[] { 'h', 's' }) >= 0 ? FormatStringType.Time : FormatStringType.Number;
        }

        public static string Format(double value, string formatCode)
        {
            var sections = SplitSections(formatCode);
            var section = sections[0];
            // Sections are picked by sign alone, and bracketed conditions such as [>100] are
            // dropped. Telerik's formatter applies such conditions, as Excel does.
            if (value < 0 && sections.Count > 1)
            {
                section = sections[1];
                value = -value;
            }
            else if (value == 0 && sections.Count > 2)
            {
                section = sections[2];
            }

            var type = GetFormatType(section);
            try
            {
                if (type == FormatStringType.DateTime || type == FormatStringType.Time)
                {
                    return DateTime.FromOADate(value).ToString(ToDateFormat(section), CultureInfo.CurrentCulture);
                }

                if (type == FormatStringType.Number)
                {
                    return value.ToString(ToNumberFormat(section), CultureInfo.CurrentCulture);
                }
            }
            catch (FormatException)
            {
            }
            catch (ArgumentException)
            {
            }

            return value.ToString(CultureInfo.CurrentCulture);
        }

        private static List<string> SplitSections(string formatCode)
        {
            var sections = new List<string>();
            var current = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < formatCode.Length; i++)
            {
                char c = formatCode[i];
                if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (c == '\\' && !quoted && i + 1 < formatCode.Length)
                {
                    current.Append(c);
                    c = formatCode[++i];
                }
                else if (c == ';' && !quoted)
                {
                    sections.Add(current.ToString());
                    current.Clear();
                    continue;
                }

                current.Append(c);
            }

            sections.Add(current.ToString());
            return sections;
        }

        /// <summary>
        /// Drops quoted text, escaped characters and bracketed parts, leaving the format codes.
        /// </summary>
        private static string StripLiterals(string section)
        {
            var result = new StringBuilder();
            for (int i = 0; i < section.Length; i++)
            {
                char c = section[i];
                if (c == '"')
                {
                    i = section.IndexOf('"', i + 1);
                    if (i < 0)
                    {
                        break;
                    }
                }
                else if (c == '\\' || c == '_' || c == '*')
                {
                    i++;
                }
                else if (c == '[')
                {
                    int end = section.IndexOf(']', i);
                    var inner = end < 0 ? string.Empty : section.Substring(i + 1, end - i - 1);
                    if (inner.Length > 0 && "hHmMsS".IndexOf(inner[0]) >= 0)
                    {
                        result.Append(inner);
                    }

                    i = end < 0 ? section.Length : end;
                }
                else
                {
                    result.Append(c);
                }
            }

            return result.ToString();
        }

        private static string ToNumberFormat(string section)
        {
            var result = new StringBuilder();
            for (int i = 0; i < section.Length; i++)
            {
                char c = section[i];
                if (c == '_' && i + 1 < section.Length)
                {
                    result.Append(' ');
                    i++;
                }
                else if (c == '*' && i + 1 < section.Length)
                {
                    i++;
                }
                else if (c == '?')
                {
                    result.Append('#');
                }
                else if (c == '[')
                {
                    int end = section.IndexOf(']', i);
                    end = end < 0 ? section.Length - 1 : end;
                    var inner = section.Substring(i + 1, end - i - 1);
                    if (inner.StartsWith("$"))
                    {
                        int dash = inner.IndexOf('-');
                        result.Append('"').Append(dash < 0 ? inner.Substring(1) : inner.Substring(1, dash - 1)).Append('"');
                    }

                    i = end;
                }
                else
                {
                    result.Append(c);
                }
            }

            return result.ToString();
        }

        private static string ToDateFormat(string section)
        {
            // Split into tokens first: "m" means minutes only right after an hour or right before
            // seconds, which needs the neighbouring tokens.
            var tokens = new List<string>();
            for (int i = 0; i < section.Length; i++)
            {
                char c = section[i];
                if (c == '"')
                {
                    int end = section.IndexOf('"', i + 1);
                    end = end < 0 ? section.Length - 1 : end;
                    tokens.Add(section.Substring(i, end - i + 1));
                    i = end;
                }
                else if (c == '\\' && i + 1 < section.Length)
                {
                    tokens.Add(section.Substring(i, 2));
                    i++;
                }
                else if (c == '[')
                {
                    int end = section.IndexOf(']', i);
                    end = end < 0 ? section.Length - 1 : end;
                    var inner = section.Substring(i + 1, end - i - 1);
                    if (inner.Length > 0 && "hHmMsS".IndexOf(inner[0]) >= 0)
                    {
                        tokens.Add(inner.ToLowerInvariant());
                    }

                    i = end;
                }
                else if (string.Compare(section, i, "AM/PM", 0, 5, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    tokens.Add("tt");
                    i += 4;
                }
                else if (string.Compare(section, i, "A/P", 0, 3, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    tokens.Add("t");
                    i += 2;
                }
                else if ("yYmMdDhHsS".IndexOf(c) >= 0)
                {
                    int end = i;
                    while (end + 1 < section.Length && char.ToLowerInvariant(section[end + 1]) == char.ToLowerInvariant(c))
                    {
                        end++;
                    }

                    tokens.Add(section.Substring(i, end - i + 1).ToLowerInvariant());
                    i = end;
                }
                else if (char.IsLetter(c))
                {
                    tokens.Add("\\" + c);
                }
                else
                {
                    tokens.Add(c.ToString());
                }
            }

            bool twelveHour = tokens.Contains("tt") || tokens.Contains("t");
            var result = new StringBuilder();
            string lastCode = null;
            for (int i = 0; i < tokens.Count; i++)
            {
                var token = tokens[i];
                char first = token[0];
                if ("ymdhs".IndexOf(first) < 0)
                {
                    result.Append(token);
                    continue;
                }

                string converted;
                switch (first)
                {
                    case 'y':
                        converted = token.Length <= 2 ? "yy" : "yyyy";
                        break;
                    case 'm':
                        if (token.Length <= 2 && (lastCode == "h" || NextCode(tokens, i) == 's'))
                        {
                            converted = token;
                        }
                        else
                        {
                            converted = token.Length > 4 ? "MMMM" : token.ToUpperInvariant();
                        }

                        break;
                    case 'd':
                        converted = token.Length > 4 ? "dddd" : token;
                        break;
                    case 'h':
                        converted = (twelveHour ? "h" : "H") + (token.Length > 1 ? (twelveHour ? "h" : "H") : string.Empty);
                        break;
                    default:
                        converted = token.Length > 1 ? "ss" : "s";
                        break;
                }

                result.Append(converted);
                lastCode = first.ToString();
            }

            return result.ToString();
        }

        private static char NextCode(List<string> tokens, int index)
        {
            for (int i = index + 1; i < tokens.Count; i++)
            {
                if ("ymdhs".IndexOf(tokens[i][0]) >= 0)
                {
                    return tokens[i][0];
                }
            }

            return '\0';
        }
    }
}
