/*
 * Builds the achievement round-summary state from the achievements claimed for the round. Create
 * claims the achievements, registers them for dispatch on the context and claims the fly rewards.
 * For each achievement it then looks up the static data record, picks out the coin and credit
 * rewards and builds a feed post. The result is either no state or a single AchievementState that
 * wraps all of them.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.Communication.StaticData;
using BB.Features.Communication.StaticData.Dto;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using BB.Logging;
using XLog;

namespace BB.Bingo.RoomModules.Achievements.RoundSummary
{
    internal class AchievementStateFactory : IRoundSummaryStatesSetFactory
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("AchievementStateFactory", LogCategory.Bingo, null);
        
        private readonly IRoundSummaryRewardsAnimationsFactory _animationFactory;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IUiFactory _uiFactory;
        private readonly IRoundSummaryCollectItemsHandler[] _itemHandlers;
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;
        private readonly IStaticDataRepository _staticDataRepository;
        private readonly IRoundSummarySettings _roundSummaryShareStateSettings;

        public AchievementStateFactory(
                IRoundSummaryRewardsAnimationsFactory animationFactory,
                IFeedpostSharingCommand feedpostSharingCommand,
                IUiFactory uiFactory,
                IRoundSummaryCollectItemsHandler[] itemHandlers,
                IRoundSummaryRewardsFacade rewardsFacade,
                IStaticDataRepository staticDataRepository,
                IRoundSummarySettings roundSummaryShareStateSettings
        ) {

            _animationFactory = animationFactory;
            _feedpostSharingCommand = feedpostSharingCommand;
            _uiFactory = uiFactory;
            _itemHandlers = itemHandlers;
            _rewardsFacade = rewardsFacade;
            _staticDataRepository = staticDataRepository;
            _roundSummaryShareStateSettings = roundSummaryShareStateSettings;
        }

        /// <summary>
        /// Create is an iterator, so the claim calls and AddRewardsToDispatch run only when the
        /// caller enumerates the result, and they run again on every enumeration.
        /// </summary>
        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context) {

            var achievementsRewards = _rewardsFacade.ClaimRoundAchievements().ToArray();

            // With no achievements claimed, nothing is yielded, nothing is added for dispatch and
            // the fly rewards are not claimed.
            if (!achievementsRewards.Any()) {
                yield break;
            }
            context.AddRewardsToDispatch(achievementsRewards);
            
            // These are the reward models the animations fly; each achievement's coin and credit
            // amounts are matched against this list.
            var achievementFlyRewards = _rewardsFacade.ClaimRoundAchievementsRewards();

            var list = new List<AchievementReward>(achievementsRewards.Length);

            foreach (var achievementReward in achievementsRewards) {

                var summaryAchievementReward = CreateSummaryAchievementReward(achievementReward, achievementFlyRewards);
                list.Add(summaryAchievementReward);
            }

            var parameters = new AchievementState.Parameters(list);
            
            yield return new AchievementState(
                    parameters,
                    _animationFactory,
                    _feedpostSharingCommand,
                    _uiFactory,
                    _itemHandlers,
                    _roundSummaryShareStateSettings
            );
        }

        private static IEnumerable<RewardModel> GetAchievementRewards(AchievementDto achievement,
                IReadOnlyList<RewardModel> achievementsRewards) {

            // Yields up to two rewards, coins before credits, and skips any amount of zero or
            // below; for example, coins 500 and credits 0 give one Coins reward of 500.
            if (achievement.coins > 0) {
                var reward = GetAchievementReward(achievement.id, RewardType.Coins, achievement.coins, achievementsRewards);
                yield return reward;
            }

            if (achievement.credits > 0) {
                var reward = GetAchievementReward(achievement.id, RewardType.Credits, achievement.credits, achievementsRewards);
                yield return reward;
            }
        }

        private static RewardModel GetAchievementReward(int achievementId,
                RewardType type, int amount, IReadOnlyList<RewardModel> achievementsRewards) {

            // Matching uses only type and amount, so two achievements that grant the same amount
            // of the same type both get the first matching model.
            var reward = achievementsRewards.FirstOrDefault(r => r.Type == type && r.Amount == amount);

            // When no fly reward matches, an error is logged and a bare model with only type and
            // amount is built, so the achievement still shows its reward.
            if (reward == null) {
                Log.Error($"Failed to get Achievement[{achievementId}] [{type}] of amount[{amount}]");
                reward = new RewardModel {Type = type, Amount = amount};
            }

            return reward;
        }

        /// <summary>
        /// Builds the post from the reward's brag info when it is present; otherwise it builds an
        /// achievement post from the reward's item id.
        /// </summary>
        private static FeedpostModel? CreateFeedpostModel(RewardModel achievementReward) =>
                achievementReward.Options?.Brag == null
                        ? Feedpost.Achievement(achievementReward.ItemId)
                        : Feedpost.FromBragInfo(achievementReward.Options.Brag);


        private AchievementReward CreateSummaryAchievementReward(RewardModel achievementReward, IReadOnlyList<RewardModel> achievementsRewards) {

            // The reward's item id indexes the achievement in static data, and the shown id and
            // name come from that record rather than from the reward.
            var achievementDto = _staticDataRepository.Achievement[achievementReward.ItemId];
            var rewards = GetAchievementRewards(achievementDto, achievementsRewards).ToArray();
            var feedpostModel = CreateFeedpostModel(achievementReward);
            
            return new AchievementReward(achievementDto.id, achievementDto.name, rewards, feedpostModel!);
        }
    }
}
