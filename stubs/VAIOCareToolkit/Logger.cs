// Stand-in for the VAIO Care toolkit's logger: the exported ILogger writes each entry through System.Diagnostics.Trace.
using System.ComponentModel.Composition;
using System.Diagnostics;

namespace VAIOCareToolkit.Logger
{
    public enum Category
    {
        Exception
    }

    public enum Priority
    {
        Medium
    }

    public interface ILogger
    {
        void Log(string message, Category category, Priority priority);
    }

    [Export(typeof(ILogger))]
    public class TraceLogger : ILogger
    {
        public void Log(string message, Category category, Priority priority)
        {
            Trace.WriteLine(message, category + " (" + priority + ")");
        }
    }
}
