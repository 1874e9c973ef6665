/*
 * Named logger source. SetLogFactory swaps the manager, but loggers already fetched, such as the
 * routines' fields, keep the old one.
 */
using XLog;

namespace Telrania.AdManagement
{
    public static class PamLogFactory
    {
        private static LogManager _logManager = LogManager.Default;

        public static Logger GetLogger(string loggerType) => 
            _logManager.GetLogger(loggerType);

        public static void SetLogFactory(LogManager logManager)
        {
            _logManager = logManager;
        }
    }
}
