/*
 * Overwrites four stored crash-reporting values with the resolved settings as soon as the
 * initializer is constructed, with no separate run step. The resolved ServiceUrl is written to
 * EndpointUrl, and InstallationId keeps its stored value.
 */
using BB.Crashes;
using BB.Features.Composition.Infra;

namespace BB.Features.Crashes
{
    /// <summary>
    /// Copies the resolved crash reporting settings into the stored (device settings)
    /// crash reporting settings.
    /// </summary>
    internal sealed class StoredCrashReportingSettingsInitializer : IRootScopeInitializer
    {
        public StoredCrashReportingSettingsInitializer(IStoredCrashReportingSettings storedCrashReportingSettings, ICrashReportingSettings crashReportingSettings)
        {
            storedCrashReportingSettings.EndpointUrl = crashReportingSettings.ServiceUrl;
            storedCrashReportingSettings.HandleUnmanagedCrashes = crashReportingSettings.HandleUnmanagedCrashes;
            storedCrashReportingSettings.SendRetryCount = crashReportingSettings.SendRetryCount;
            storedCrashReportingSettings.ReportToEventStream = crashReportingSettings.ReportToEventStreamSetting;
        }
    }
}
