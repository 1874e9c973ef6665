/*
 * Read-only data for the level-up popup: the levels, the rewards to list, per-kind totals for
 * animated rewards, and whether sharing is offered.
 */
#region Using Directives

using System.Collections.Generic;
using BB.Features.Models.Rewards;

#endregion


namespace BB.Features.LevelUp.Models
{
    internal class LevelUpPopupModel
    {
        public readonly LevelUpPopupLevelsModel Levels;
        /// <summary>
        /// The model factory passes a deferred Where query, which is re-evaluated on each
        /// enumeration.
        /// </summary>
        public readonly IEnumerable<RewardModel> Rewards;
        public readonly IReadOnlyDictionary<LevelUpPopupReward, long> PopupRewards;
        public readonly bool SupportsSharing;

        public LevelUpPopupModel(
            LevelUpPopupLevelsModel levels,
            IEnumerable<RewardModel> rewards,
            IReadOnlyDictionary<LevelUpPopupReward, long> popupRewards,
            bool supportsSharing)
        {
            Levels = levels;
            Rewards = rewards;
            PopupRewards = popupRewards;
            SupportsSharing = supportsSharing;
        }

        /// <summary>
        /// The indexer throws for a kind absent from PopupRewards. A total of 0 or less counts as
        /// none.
        /// </summary>
        public bool HasRewards(LevelUpPopupReward reward)
        {
            return PopupRewards[reward] > 0;
        }
    }
}
