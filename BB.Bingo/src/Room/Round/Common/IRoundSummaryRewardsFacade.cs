/*
 * Gathers the claim calls for each kind of round summary reward behind one facade. Most methods
 * return a collection of RewardModel, but the collection types differ: IEnumerable,
 * IReadOnlyCollection or IReadOnlyList, so callers must not assume indexing for all of them.
 * CheckLevelUpRewards answers only with a flag, and ClaimVipXpReward yields a single model rather
 * than a collection.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.Room.Round.Common
{
    public interface IRoundSummaryRewardsFacade
    {
        IEnumerable<RewardModel> ClaimRoundRewards();
        IEnumerable<RewardModel> ClaimRanksRewards();
        IReadOnlyCollection<RewardModel> ClaimRanks();
        IEnumerable<RewardModel> ClaimTurnInRewards();
        IReadOnlyList<RewardModel> ClaimTurnInAchievements();
        IReadOnlyCollection<RewardModel> ClaimAlbumCompletedRewards();
        IReadOnlyCollection<RewardModel> ClaimAlbumAchievements();
        IReadOnlyCollection<RewardModel> ClaimBecameParticipantRewards();
        IReadOnlyCollection<RewardModel> ClaimCollectionsRewards();
        IReadOnlyCollection<RewardModel> ClaimPlayerTournamentPoints();
        /// <summary>
        /// The params array lets callers pass any number of mod events, including none.
        /// </summary>
        IReadOnlyCollection<RewardModel> ClaimModRewards(params RewardEvent[] modEvents);
        IReadOnlyList<RewardModel> ClaimStarsProgressRewards();
        IReadOnlyList<RewardModel> ClaimMapMilestoneProgressRewards();
        IReadOnlyList<RewardModel> ClaimRoundAchievements();
        IReadOnlyList<RewardModel> ClaimRoundAchievementsRewards();
        IReadOnlyCollection<RewardModel> ClaimTurnInCollectionsRewards();
        IReadOnlyCollection<RewardModel> ClaimBigWinWheelRewards();
        IReadOnlyCollection<RewardModel> ClaimBingoRoundRewards();
        IReadOnlyCollection<RewardModel> ClaimChestsRewards();
        bool CheckLevelUpRewards();
        RewardModel ClaimVipXpReward();
    }
}
