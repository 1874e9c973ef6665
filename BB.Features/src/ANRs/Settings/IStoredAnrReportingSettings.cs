/*
 * Settable counterpart to the ANR reporting options, with the same members as the read-only
 * settings, so stored values can be both written and read back.
 */
using System;

namespace BB.Features.ANRs.Settings
{
    public interface IStoredAnrReportingSettings
    {
        bool IsEnabled { get; set; }
        TimeSpan TimeToWait { get; set; }
        bool ShouldReportFromBackgroundThread { get; set; }
        bool UseDaemonThread { get; set; }
        bool ShouldReportClientLogsSeparately { get; set; }
        bool ShouldAttachClientLogsToAnr { get; set; }
        int AttachedClientLogsMaxSymbolsCount { get; set; }
    }
}
