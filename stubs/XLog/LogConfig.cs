// Replaces the XLog logging library's configuration (stand-in written from the game's callers).
using System;
using System.Collections.Generic;
using XLog.Categories;
using XLog.Formatters;

namespace XLog
{
    /// <summary>
    /// The targets entries go to, the default formatter and the category registrar. Writes see a
    /// snapshot of the target list, so Configure may run on any thread.
    /// </summary>
    public class LogConfig
    {
        private readonly object _syncRoot = new object();

        // Read by name through reflection by the game (LogExtensions.GetLogStorages).
        private List<TargetConfig> TargetConfigs = new List<TargetConfig>();

        public LogConfig(IFormatter formatter, LogCategoryRegistrar categoryRegistrar)
        {
            Formatter = formatter;
            CategoryRegistrar = categoryRegistrar;
        }

        public bool IsEnabled { get; set; }

        public IFormatter Formatter { get; }

        public LogCategoryRegistrar CategoryRegistrar { get; }

        /// <summary>
        /// Lets the caller read and change the target list; the changed list takes effect for the
        /// entries written after the call.
        /// </summary>
        public void Configure(Action<List<TargetConfig>> configure)
        {
            lock (_syncRoot) {
                var targetConfigs = new List<TargetConfig>(TargetConfigs);
                configure(targetConfigs);
                TargetConfigs = targetConfigs;
            }
        }

        public bool IsLevelEnabled(LogLevel level)
        {
            if (!IsEnabled) {
                return false;
            }

            foreach (var targetConfig in TargetConfigs) {
                if (targetConfig.Accepts(level)) {
                    return true;
                }
            }

            return false;
        }

        public void Write(Entry entry)
        {
            if (!IsEnabled) {
                return;
            }

            foreach (var targetConfig in TargetConfigs) {
                if (!targetConfig.Accepts(entry.Level)) {
                    continue;
                }

                var target = targetConfig.Target;
                try {
                    lock (target) {
                        target.Write(entry, target.Formatter ?? Formatter);
                    }
                }
                catch {
                    // A failing target must not break the code that logs; the other targets still
                    // get the entry.
                }
            }
        }

        public void Flush()
        {
            foreach (var targetConfig in TargetConfigs) {
                var target = targetConfig.Target;
                try {
                    lock (target) {
                        target.Flush();
                    }
                }
                catch {
                    // Same as Write: flushing one target never stops the others.
                }
            }
        }
    }
}
