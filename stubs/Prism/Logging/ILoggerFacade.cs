// Stand-in for Prism 5's Microsoft.Practices.Prism.Logging: ILoggerFacade, its Category and Priority,
// and a logger that writes to System.Diagnostics.Trace.
using System.Diagnostics;
using System.Globalization;

namespace Microsoft.Practices.Prism.Logging
{
    public enum Category
    {
        Debug,
        Exception,
        Info,
        Warn
    }

    public enum Priority
    {
        None,
        High,
        Medium,
        Low
    }

    public interface ILoggerFacade
    {
        void Log(string message, Category category, Priority priority);
    }

    public class TraceLogger : ILoggerFacade
    {
        public void Log(string message, Category category, Priority priority)
        {
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: {1}. Priority: {2}.", category, message, priority));
        }
    }
}
