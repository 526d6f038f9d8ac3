namespace ReflectionStudio.Core.Events
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Writes errors to the trace listeners that the program's configuration names.
    /// </summary>
    public static class Tracer
    {
        public static void Error(string message, Exception exception)
        {
            Trace.TraceError("{0}{1}{2}", exception.Message, Environment.NewLine, message);
        }
    }
}
