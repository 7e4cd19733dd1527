// Stand-in for Prism 4's logging facade (Microsoft.Practices.Prism.Logging), which no package here
// serves: a logger interface and the plain logger a bootstrapper creates by default.
using System.Diagnostics;

namespace Microsoft.Practices.Prism.Logging
{
    public interface ILoggerFacade
    {
        void Log(string message);
    }

    /// <summary>
    /// Writes each message as one line to System.Diagnostics.Trace.
    /// </summary>
    public class TraceLogger : ILoggerFacade
    {
        public void Log(string message)
        {
            Trace.WriteLine(message);
        }
    }
}
