// Stand-in for Prism 5's Microsoft.Practices.Prism.Logging: ILoggerFacade and a logger that writes to
// System.Diagnostics.Trace. The code only names the namespace; the bootstrapper logs its steps here.
// Prism's Category and Priority enums are left out: no caller passes them, and a Category type here
// would clash with the model class Category in files that import this namespace.
using System.Diagnostics;

namespace Microsoft.Practices.Prism.Logging
{
    public interface ILoggerFacade
    {
        void Log(string message);
    }

    public class TraceLogger : ILoggerFacade
    {
        public void Log(string message)
        {
            Trace.WriteLine(message, "Prism");
        }
    }
}
