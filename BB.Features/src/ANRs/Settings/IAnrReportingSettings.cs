/*
 * Read-only ANR reporting options: an on/off switch, a wait time, thread choices, and whether
 * client logs are reported separately or attached, capped by a symbol count.
 */
using System;

namespace BB.Features.ANRs.Settings
{
    public interface IAnrReportingSettings
    {
        bool IsEnabled { get; }
        bool UseDaemonThread { get; }
        TimeSpan TimeToWait { get; }
        bool ShouldReportFromBackgroundThread { get; }
        bool ShouldReportClientLogsSeparately { get; }
        bool ShouldAttachClientLogsToAnr { get; }
        int AttachedClientLogsMaxSymbolsCount { get; }
    }
}
