using BB.Bingo.Room.Modules.Common;

namespace BB.Bingo.RoomModules.PlayerTournament.RoundMetrics
{
    /// <summary>
    /// Tells the room whether the tournament round metrics module runs.
    /// </summary>
    internal interface IPlayerTournamentRoundMetricsInfoProvider : IModuleInfoProvider
    {
    }
}
