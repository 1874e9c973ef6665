using BB.Flows.Units;

namespace BB.Bingo.RoomBasis.RoundMiniGames.Common
{
    /// <summary>
    /// Shows one mini-game (start), plays it (play) and hides it (finish).
    /// </summary>
    internal interface IShowRoundMiniGameLifecycleUnit : ILifecycleUnit
    {
    }
}
