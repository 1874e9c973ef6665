/*
 * Immutable bundle of what the minigame needs: map progress, rewards won and not won, time limits
 * and the tier list. The info provider builds it through the data converter from the minigame part
 * of the module data. When that part is absent, the provider sets its minigame model to null.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Pirate.Common.Models
{
    internal class PirateMinigameModel
    {
        public readonly PirateMinigameMapProgressBarModel MapProgressBar;
        public readonly IReadOnlyList<RewardModel> ItemsWon;
        public readonly IReadOnlyList<RewardModel> ItemsNotWon;
        public readonly PirateMinigameTimeLimitModel TimeLimit;
        public readonly IReadOnlyList<PirateTierModel> Tiers;

        public PirateMinigameModel(PirateMinigameMapProgressBarModel mapProgressBar,
            IReadOnlyList<RewardModel> itemsWon, IReadOnlyList<RewardModel> itemsNotWon,
            PirateMinigameTimeLimitModel timeLimit, IReadOnlyList<PirateTierModel> tiers)
        {
            MapProgressBar = mapProgressBar;
            ItemsWon = itemsWon;
            ItemsNotWon = itemsNotWon;
            TimeLimit = timeLimit;
            Tiers = tiers;
        }
    }
}
