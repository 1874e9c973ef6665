/*
 * Adds extra file logging for chosen users, driven by dynamic config. Initialize first prunes old
 * files in the log directory. It then reads the "logging:write_previous_logs" records, each
 * holding a level and a user list. For every record whose list contains the last user id, it adds
 * a synchronous file target bounded by that record's level and Off.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BB.Features.Settings;
using DynamicConfig;
using XLog;
using XLog.Categories;
using XLog.Formatters;
using XLog.NET.Targets;

namespace BB.Logging
{
    public class ExtraLogging : IExtraLogging
    {
        private readonly string _directory;
        private readonly ApplicationSettings _applicationSettings;

        public ExtraLogging(string directory, ApplicationSettings applicationSettings)
        {
            _directory = directory;
            _applicationSettings = applicationSettings;
        }

        public void Initialize(IDynamicConfig dynamicConfig)
        {
            CleanupPreviousLogs();

            // The level name is parsed ignoring case, and an unknown name throws
            // ArgumentException. A missing "level" or "users" key throws, because the map is
            // indexed directly. User entries are compared as strings.
            var logRecords = dynamicConfig.GetArrayOf<Dictionary<object, object>>("logging:write_previous_logs")
                .Select((map) => new
                {
                    Level = (LogLevel) System.Enum.Parse(typeof(LogLevel), (string) map["level"], true),
                    Users = new HashSet<string>(((IEnumerable<object>) map["users"]).Select(x => x.ToString()))
                })
                .ToArray();
            for (int i = 0; i < logRecords.Length; i++)
            {
                var record = logRecords[i];
                if (record.Users.Contains(_applicationSettings.LastUserId.Value))
                {
                    var formatter = new LineFormatter(new DefaultCategoryFormatter(new LogCategoryRegistrar()), true, LineEnding.CRLF);
                    // The sortable "s" format puts colons between time parts, and these become
                    // underscores in the file name. Two matching records handled in the same
                    // second get the same name.
                    var fileName = $"ExtraLog_{System.DateTime.Now.ToString("s").Replace(":", "_")}.log";
                    var fileTarget = new SyncFileTarget(formatter, Path.Combine(_directory, fileName), backedUp: false);

                    LogManager.Default.Config.Configure(
                        targetConfigs => targetConfigs.Add(new TargetConfig(record.Level, LogLevel.Off, fileTarget)));
                }
            }
        }

        /// <summary>
        /// Keeps only the file with the newest creation time, so one earlier log survives each
        /// start. Files that throw IOException on delete stay in place, and a missing directory is
        /// skipped.
        /// </summary>
        private void CleanupPreviousLogs()
        {
            if (Directory.Exists(_directory))
            {
                Directory
                    .GetFiles(_directory)
                    .OrderByDescending(x => new FileInfo(x).CreationTime)
                    .Skip(1)
                    .ToList()
                    .ForEach(x =>
                    {
                        try
                        {
                            File.Delete(x);
                        }
                        catch (IOException)
                        {
                            // File is being used
                        }

                    });
            }
        }
    }
}
