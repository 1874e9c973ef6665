/*
 * Copies the crash reporting service URL and the unmanaged-crash flag from ICrashReportingSettings
 * into the application settings as a root scope initializer.
 */
using BB.Crashes;
using BB.Features.Composition.Infra;
using BB.Features.Settings;

namespace BB.Features.Crashes
{
    internal sealed class ConfigureCrashReportingEndpointCommand : IRootScopeInitializer
    {
        /// <summary>
        /// All of the work happens in the constructor, so creating the object is what applies the
        /// values.
        /// </summary>
        public ConfigureCrashReportingEndpointCommand(ApplicationSettings applicationSettings,
            ICrashReportingSettings crashReportingSettings)
        {
            applicationSettings.CrashReportingEndpointUrl.Value =
                crashReportingSettings.ServiceUrl;
            applicationSettings.CrashReportingHandleUnmanagedCrashes.Value =
                crashReportingSettings.HandleUnmanagedCrashes;
        }
    }
}
