/*
 * Finds log storages inside the log configuration and turns category ids into names.
 * GetLogStorages reads non-public fields by reflection. GetFirstOrDefaultLog returns the first
 * storage's newest entry as UTF-8 text, or null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using BB.Utils;
using XLog;
using XLog.Categories;

namespace BB.Logging
{
    public static class LogExtensions
    {
        private static readonly LogCategoryRegistrar CategoryRegistrar = LogManager.Default.Config.CategoryRegistrar;
        private static readonly DefaultCategoryFormatter CategoryFormatter = new DefaultCategoryFormatter(CategoryRegistrar);

        public static string GetFirstOrDefaultLog(this LogConfig config)
        {
            var logStorages = config.GetLogStorages();
            if (logStorages.IsNullOrEmpty()) {
                return null;
            }

            return logStorages
                .First()
                .GetLastLogs(1)
                .Select(log => Encoding.UTF8.GetString(log, 0, log.Length))
                .FirstOrDefault();
        }

        public static IEnumerable<ILogStorage> GetLogStorages(this LogConfig config)
        {
            try {
                // Fields are looked up by name as strings. The per-target lookup inside Select
                // runs only when the caller enumerates the result, outside this catch.
                var targetConfigs = (IEnumerable<object>) typeof(LogConfig).GetTypeInfo()
                    .GetDeclaredField("TargetConfigs")
                    .GetValue(config);

                return targetConfigs
                    .Select(x => x.GetType().GetTypeInfo().GetDeclaredField("Target").GetValue(x))
                    .OfType<ILogStorage>();
            }
            catch {
                return Enumerable.Empty<ILogStorage>();
            }
        }

        public static string GetLogCategoryName(this Entry entry)
        {
            var category = entry.Category;
            if (category == 0) {
                return null;
            }

            // This test is true only for powers of two. 4 & 3 is 0, so id 4 is one registered
            // category; 6 & 5 is 4, so id 6 is formatted as a combination.
            if ((category & (category - 1)) == 0) {
                return CategoryRegistrar.Get(category);
            }

            return CategoryFormatter.GetString(category);
        }
    }
}
