/*
 * Copies every ANR reporting option from dynamic config into the stored settings; the work runs in
 * the constructor, so it happens when the container creates this root-scope initializer.
 */
using BB.Features.Composition.Infra;

namespace BB.Features.ANRs.Settings
{
    internal sealed class StoredAnrReportingSettingsInitializer : IRootScopeInitializer
    {
        public StoredAnrReportingSettingsInitializer(
            IStoredAnrReportingSettings storedAnrReportingSettings,
            IAnrReportingSettings crashReportingSettings)
        {
            // One assignment per option; an option added to both interfaces needs a line here too,
            // or its stored value keeps its default or whatever was stored before.
            storedAnrReportingSettings.IsEnabled = crashReportingSettings.IsEnabled;
            storedAnrReportingSettings.UseDaemonThread = crashReportingSettings.UseDaemonThread;
            storedAnrReportingSettings.ShouldReportFromBackgroundThread = crashReportingSettings.ShouldReportFromBackgroundThread;
            storedAnrReportingSettings.TimeToWait = crashReportingSettings.TimeToWait;
            storedAnrReportingSettings.ShouldReportClientLogsSeparately = crashReportingSettings.ShouldReportClientLogsSeparately;
            storedAnrReportingSettings.ShouldAttachClientLogsToAnr = crashReportingSettings.ShouldAttachClientLogsToAnr;
            storedAnrReportingSettings.AttachedClientLogsMaxSymbolsCount = crashReportingSettings.AttachedClientLogsMaxSymbolsCount;
        }
    }
}
