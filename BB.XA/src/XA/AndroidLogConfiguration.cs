/*
 * Adds Android log targets to an XLog configuration: an in-memory buffer and a logcat target. Both
 * use the same minimum and maximum level.
 */
using System.Collections.Generic;
using BB.Features.Bootstrap;
using XLog.Android.Targets;
using XLog.Categories;
using XLog.Formatters;
using XLog.NET;
using XLog.NET.Targets;

namespace BB.XA
{
    public class AndroidLogConfiguration : ILogConfiguration
    {
        private readonly Assets.Paths _paths;
        private readonly string _logFilePath;
        private readonly string _appName;

        public AndroidLogConfiguration(Assets.Paths paths, string logFilePath, string appName)
        {
            _paths = paths;
            _logFilePath = logFilePath;
            _appName = appName;
        }

        public void AddTargets(XLog.LogConfig config, LineFormatter formatter, XLog.LogLevel minLevel, XLog.LogLevel maxLevel, ICategoryFormatter categoryFormatter)
        {
            var xaTargetConfigs = new List<XLog.TargetConfig>(3);
            // The capacity argument is 2 * 256 * 1024 = 524,288.
            var memoryTarget = new InMemoryBufferTarget(2 * 256 * 1024);
            xaTargetConfigs.Add(new XLog.TargetConfig(minLevel, maxLevel, memoryTarget));
            // The logcat target formats lines with the shared formatter and is given the app name.
            xaTargetConfigs.Add(new XLog.TargetConfig(minLevel, maxLevel, new LogcatTarget(formatter, _appName)));
            // Configure appends these targets to the existing list rather than replacing it.
            config.Configure(targetConfigs => targetConfigs.AddRange(xaTargetConfigs));
        }
    }
}
