// Stands in for Telerik's ScheduleView iCalendar object model: a component (VCALENDAR, VEVENT...) with its
// properties and child components, read from and written to RFC 5545 text (folded lines, parameters,
// escaped text values).
namespace Telerik.Windows.Controls.ScheduleView.ICalendar
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    public class CalObject
    {
        /// <summary>
        /// Properties whose values are text, escaped in the written form.
        /// </summary>
        private static readonly HashSet<string> TextProperties = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SUMMARY", "DESCRIPTION", "LOCATION", "CATEGORIES", "COMMENT", "CONTACT", "NAME"
        };

        public CalObject(string name)
        {
            this.Name = name;
        }

        public string Name { get; }

        public List<CalProperty> Properties { get; } = new List<CalProperty>();

        public List<CalObject> Children { get; } = new List<CalObject>();

        /// <summary>
        /// The first property of that name, or null.
        /// </summary>
        public CalProperty this[string name]
        {
            get { return this.Properties.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public bool ContainsProperty(string name)
        {
            return this[name] != null;
        }

        public CalProperty AddProperty(string name, string value)
        {
            var property = new CalProperty(name, value);
            this.Properties.Add(property);
            return property;
        }

        /// <summary>
        /// Reads every top-level component of the text.
        /// </summary>
        internal static List<CalObject> Parse(TextReader reader)
        {
            var roots = new List<CalObject>();
            var open = new Stack<CalObject>();
            foreach (var line in Unfold(reader))
            {
                var property = ParseLine(line);
                if (property == null)
                {
                    continue;
                }

                if (string.Equals(property.Name, "BEGIN", StringComparison.OrdinalIgnoreCase))
                {
                    var component = new CalObject(property.Value.ToUpperInvariant());
                    (open.Count == 0 ? roots : open.Peek().Children).Add(component);
                    open.Push(component);
                }
                else if (string.Equals(property.Name, "END", StringComparison.OrdinalIgnoreCase))
                {
                    if (open.Count > 0)
                    {
                        open.Pop();
                    }
                }
                else if (open.Count > 0)
                {
                    open.Peek().Properties.Add(property);
                }
            }

            return roots;
        }

        internal void Write(TextWriter writer)
        {
            WriteLine(writer, "BEGIN:" + this.Name);
            foreach (var property in this.Properties)
            {
                var line = new StringBuilder(property.Name);
                foreach (var parameter in property.Parameters)
                {
                    var value = parameter.Value ?? string.Empty;
                    line.Append(';').Append(parameter.Key).Append('=');
                    line.Append(value.IndexOfAny(new[] { ':', ';', ',' }) >= 0 ? "\"" + value + "\"" : value);
                }

                var text = property.Value ?? string.Empty;
                line.Append(':').Append(TextProperties.Contains(property.Name) ? Escape(text) : text);
                WriteLine(writer, line.ToString());
            }

            foreach (var child in this.Children)
            {
                child.Write(writer);
            }

            WriteLine(writer, "END:" + this.Name);
        }

        private static IEnumerable<string> Unfold(TextReader reader)
        {
            string pending = null;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (pending != null && line.Length > 0 && (line[0] == ' ' || line[0] == '\t'))
                {
                    pending += line.Substring(1);
                    continue;
                }

                if (pending != null)
                {
                    yield return pending;
                }

                pending = line;
            }

            if (pending != null)
            {
                yield return pending;
            }
        }

        private static CalProperty ParseLine(string line)
        {
            // The name and the parameters end at the first colon outside quotes.
            int colon = -1;
            bool quoted = false;
            for (int i = 0; i < line.Length && colon < 0; i++)
            {
                if (line[i] == '"')
                {
                    quoted = !quoted;
                }
                else if (line[i] == ':' && !quoted)
                {
                    colon = i;
                }
            }

            if (colon <= 0)
            {
                return null;
            }

            var parts = SplitOutsideQuotes(line.Substring(0, colon), ';');
            var value = line.Substring(colon + 1);
            var property = new CalProperty(parts[0].ToUpperInvariant(), TextProperties.Contains(parts[0]) ? Unescape(value) : value);
            foreach (var part in parts.Skip(1))
            {
                int equals = part.IndexOf('=');
                if (equals > 0)
                {
                    property.Parameters[part.Substring(0, equals).ToUpperInvariant()] = part.Substring(equals + 1).Trim('"');
                }
            }

            return property;
        }

        private static List<string> SplitOutsideQuotes(string text, char separator)
        {
            var parts = new List<string>();
            var current = new StringBuilder();
            bool quoted = false;
            foreach (char c in text)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                }

                if (c == separator && !quoted)
                {
                    parts.Add(current.ToString());
                    current.Clear();
                }
                else
                {
                    current.Append(c);
                }
            }

            parts.Add(current.ToString());
            return parts;
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }

        private static string Unescape(string text)
        {
            var result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\\' && i + 1 < text.Length)
                {
                    char next = text[++i];
                    result.Append(next == 'n' || next == 'N' ? "\r\n" : next.ToString());
                }
                else
                {
                    result.Append(text[i]);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Writes a content line, folded after 75 characters as the format asks.
        /// </summary>
        private static void WriteLine(TextWriter writer, string line)
        {
            int position = 0;
            int width = 75;
            while (line.Length - position > width)
            {
                writer.Write(line.Substring(position, width));
                writer.Write("\r\n ");
                position += width;
                width = 74;
            }

            writer.Write(line.Substring(position));
            writer.Write("\r\n");
        }
    }

    public class CalProperty
    {
        public CalProperty(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; }

        public string Value { get; set; }

        public Dictionary<string, string> Parameters { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }
}
