using BB.Bingo.Room.Modules.Common;

namespace BB.Bingo.RoomModules.RoundMetrics.Common
{
    /// <summary>
    /// Round metrics' module info; active while the feature settings say so.
    /// </summary>
    internal interface IRoundMetricsInfoProvider : IModuleInfoProvider
    {
    }
}
