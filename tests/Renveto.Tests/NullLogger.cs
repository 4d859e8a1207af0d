using Renveto.ZPVIP.Protocol.ZLog;

namespace Renveto.Tests
{
    /// <summary>
    /// A logger for tests that start no logging workers; the REST tasks log through ServiceProvider.
    /// </summary>
    internal class NullLogger : ILogger
    {
        public void Trace(string key, string ex1 = null, string ex2 = null, string ex3 = null, string ex4 = null, string ex5 = null, string content = null) { }
        public void TraceImmediately(string key, string ex1 = null, string ex2 = null, string ex3 = null, string ex4 = null, string ex5 = null, string content = null) { }
        public void Debug(string msg, string tag = null) { }
        public void DebugN(string msg, string tag = null) { }
        public void Error(string msg, string tag = null) { }
        public void ErrorN(string msg, string tag = null) { }
        public void uploadLogFile(bool isUploadAll) { }
    }
}
