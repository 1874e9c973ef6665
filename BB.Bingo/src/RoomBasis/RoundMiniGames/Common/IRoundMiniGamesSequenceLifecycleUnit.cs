using BB.Flows.Units;

namespace BB.Bingo.RoomBasis.RoundMiniGames.Common
{
    /// <summary>
    /// The end-round flow unit that plays this round's mini-games one after another.
    /// </summary>
    internal interface IRoundMiniGamesSequenceLifecycleUnit : ILifecycleUnit
    {
    }
}
