/*
 * Returns the first log from the default log manager's config. It returns an empty string when
 * there is none and error text instead of throwing.
 */
using System;
using BB.Logging;

namespace BB.Features.Logging
{
    public static class LoggingUtils
    {
        public static string GetLastLog()
        {
            try
            {
                return XLog.LogManager.Default.Config.GetFirstOrDefaultLog() ?? string.Empty;
            }
            catch (Exception e)
            {
                return $"Failed to get last log:\r\n{e}";
            }
        }
    }
}
