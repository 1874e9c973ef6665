/*
 * Builds the level-up popup model from the level reward and the granted rewards. It counts chef
 * ingredient entries nested in reward options and turns them into a chest count. It sums amounts
 * per popup reward kind and filters the rewards down to those the popup lists. The sharing flag
 * requires both session sharing support and a brag option on the level reward.
 */
#region Using Directives

using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.LevelUp.Models;
using BB.Features.Models.Rewards;

#endregion


namespace BB.Features.LevelUp.Infrastructure
{
    internal class LevelUpPopupModelFactory : ILevelUpPopupModelFactory
    {
        /// <summary>
        /// Ingredients per chest, rounded up: 24 ingredients give ceil(24/23) = 2 chests, and 0
        /// give 0.
        /// </summary>
        private const int CHEF_PER_CHEST = 23;

        private readonly AuthenticatedSession _authenticatedSession;
        private readonly GameSession _session;


        public LevelUpPopupModelFactory(AuthenticatedSession authenticatedSession, GameSession session)
        {
            _authenticatedSession = authenticatedSession;
            _session = session;
        }

        public LevelUpPopupModel Create(RewardModel levelReward, IReadOnlyCollection<RewardModel> rewards)
        {
            // Counts the ChefIngredient entries inside each matching reward's Options.Rewards,
            // where null options add 0. Two rewards holding 3 and 5 entries give 8.
            var chef = rewards
                .Where(r => r.ContainsChefIngredient())
                .Aggregate(0, (acc, x) => acc + (x.Options?.Rewards?.Count(r => r.Type == RewardType.ChefIngredient) ?? 0));

            // levelReward.Amount serves as the current level, and the previous level comes from
            // the session inventory.
            return new LevelUpPopupModel(
                new LevelUpPopupLevelsModel(levelReward.Amount, _session.UserInventory.LevelInfo.PreviousLevel),
                rewards.Where(IsClaimableFromLevelUp),
                new Dictionary<LevelUpPopupReward, long>
                {
                    [LevelUpPopupReward.Coins] = rewards.Where(r => r.Type == RewardType.Coins).Sum(r => r.Amount),
                    [LevelUpPopupReward.Credits] = rewards.Where(r => r.Type == RewardType.Credits).Sum(r => r.Amount),
                    [LevelUpPopupReward.Powerups] = rewards.Where(r => r.Type == RewardType.Powerups).Sum(r => r.Amount),
                    [LevelUpPopupReward.StatusPoints] = rewards.Where(r => r.Type == RewardType.StatusPoints).Sum(r => r.Amount),
                    [LevelUpPopupReward.Chests] = (long)System.Math.Ceiling((double)chef / CHEF_PER_CHEST)
                },
                _authenticatedSession.SupportsSharing && levelReward.Options?.Brag != null);
        }

        /// <summary>
        /// Album stickers, room tickets, gradual unlocks and every chef reward are kept out of the
        /// listed rewards.
        /// </summary>
        private static bool IsClaimableFromLevelUp(RewardModel r) =>
            r.Type != RewardType.AlbumSticker
            && r.Type != RewardType.RoomTicket
            && r.Type != RewardType.GradualUnlock
            && !r.IsAnyChefReward();
    }
}
