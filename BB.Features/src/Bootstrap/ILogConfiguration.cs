/*
 * Adds targets to an XLog LogConfig, given a line formatter, minimum and maximum levels, and a
 * category formatter.
 */
using XLog;
using XLog.Categories;
using XLog.Formatters;

namespace BB.Features.Bootstrap
{
    public interface ILogConfiguration
    {
        void AddTargets(LogConfig config, LineFormatter formatter, LogLevel minLevel, LogLevel maxLevel, ICategoryFormatter categoryFormatter);
    }
}
