using BB.Features.BingoGame;
using BB.Utils;

namespace BB.Bingo.RoomModules.RoundStatus.Round
{
    partial class RoundStatusController
    {
        /// <summary>
        /// The round state machine moves a round that ended to Finished, then to Completed.
        /// </summary>
        private bool IsRoundFinished => _roundState.In(BingoRoundState.Finished, BingoRoundState.Completed);
    }
}
