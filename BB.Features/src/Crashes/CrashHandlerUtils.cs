/*
 * Supplies crash-reporting helpers backed by the game's Settings directory: the last stored user
 * id, the latest log text as a crash description, and the stored crash-reporting settings. Each
 * call builds a fresh settings provider over that directory, so nothing is cached between calls.
 */
using Core.Settings;
using Monosyne.Core;
using BB.Features.Logging;
using BB.Features.Settings;
using BB.Crashes;
using BB.Assets;

namespace BB.Features.Crashes
{
    public class CrashHandlerUtils : ICrashHandlerUtils
    {
        private readonly Directories _directories;

        public CrashHandlerUtils(Directories directories)
        {
            _directories = directories;
        }

        public string GetLastUserId()
        {
            // A missing setting yields null for a string, which is turned into an empty string.
            return GetSettingValue<string>("UserIdForCrashReport") ?? string.Empty;
        }

        public string GetDescription()
        {
            try
            {
                return LoggingUtils.GetLastLog();
            }
            catch (System.OutOfMemoryException)
            {
                return "Failed to get last log. OutOfMemoryException";
            }
        }

        public IStoredCrashReportingSettings GetCrashReportingSettings()
        {
            // This provider uses SimpleObjectSerializer, while GetSettingValue reads through
            // CreateSettingsProvider with JsonObjectSerializer over the same directory.
            return new StoredCrashReportingSettings(new ApplicationSetttingsProvider(new FilePerKeyValueStorage(_directories.Game.Subdirectory("Settings"), new SimpleObjectSerializer())));
        }

        private T GetSettingValue<T>(string key)
        {
            var value = CreateSettingsProvider().GetExistingProperty<T>(key);
            // Returns default(T) when the key has no existing property.
            return value != null ? value.Value : default;
        }

        private ApplicationSetttingsProvider CreateSettingsProvider()
        {
            return new ApplicationSetttingsProvider(new FilePerKeyValueStorage(_directories.Game.Subdirectory("Settings"), new JsonObjectSerializer()));
        }
    }
}
