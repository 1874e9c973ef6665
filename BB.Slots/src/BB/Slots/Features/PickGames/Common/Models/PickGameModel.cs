using System.Linq;

namespace BB.Slots.Features.PickGames.Common.Models
{
    /// <summary>
    /// Model for pick game (scatter, wheel or mini). Contains all possible data for creating pick game.
    /// </summary>
    internal class PickGameModel
    {
        public int TotalBet;

        public PickRewardModel CompletionReward; // Last round complete simple reward.

        /// <summary>
        /// Replaced by the current state when a restore occurs.
        /// </summary>
        public GameStateModel InitialState;      // Current state replaces it if there is a restore.

        public PickGameRoundModel[] Rounds;      // Pick rounds.

        /// <summary>
        ///Last playable round.
        /// </summary>
        public PickGameRoundModel LastPlayableRound => Rounds.Last(r => r.IsPlayable);
    }
}
