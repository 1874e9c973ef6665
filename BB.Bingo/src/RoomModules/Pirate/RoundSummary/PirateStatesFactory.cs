/*
 * Builds the ordered round-summary states for the Pirate module from the info provider's round and
 * minigame data. A progress state animates the round bar from its old value. When a minigame
 * result is present, the bar is driven to full and a second progress state refills it from zero to
 * the carried-over value. A small-win state follows, then a tier-completion state only if
 * tier-completion rewards exist. Create is an iterator, so rewards are claimed from the facade
 * only as the sequence is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Pirate.Common;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Bingo.RoomModules.Pirate.RoundSummary
{
    internal class PirateStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IPirateInfoProvider _pirateInfoProvider;

        private readonly Func<PirateProgressState.Parameters, PirateProgressState> _progressStateFactory;
        private readonly Func<PirateMiniGameSmallWinState.Parameters, PirateMiniGameSmallWinState> _miniGameSmallWinStateFactory;
        private readonly Func<PirateMiniGameTierCompletionState.Parameters, PirateMiniGameTierCompletionState>
            _miniGameTierCompletionStateFactory;
        
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;

        public PirateStatesFactory(
            IPirateInfoProvider pirateInfoProvider,
            Func<PirateProgressState.Parameters, PirateProgressState> progressStateFactory,
            Func<PirateMiniGameSmallWinState.Parameters, PirateMiniGameSmallWinState> miniGameSmallWinStateFactory,
            Func<PirateMiniGameTierCompletionState.Parameters, PirateMiniGameTierCompletionState>
                miniGameTierCompletionStateFactory,
            IRoundSummaryRewardsFacade rewardsFacade)
        {
            _pirateInfoProvider = pirateInfoProvider;
            _progressStateFactory = progressStateFactory;
            _miniGameSmallWinStateFactory = miniGameSmallWinStateFactory;
            _miniGameTierCompletionStateFactory = miniGameTierCompletionStateFactory;
            _rewardsFacade = rewardsFacade;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            RoundBarModel map = _pirateInfoProvider.RoundModel.RoundBar;
            var mapOld = _pirateInfoProvider.RoundModel.RoundBarOld.ProgressBarValue;
            bool isMiniGameProvided = _pirateInfoProvider.MinigameModel != null;
            // A progress state appears when the bar moved or a minigame was triggered; with a
            // minigame it animates to the full ProgressBarSize, otherwise to the new value. E.g.
            // old 3, new 2, size 10, minigame present: this state goes from GetDisplayPercent(3,
            // 10) to GetDisplayPercent(10, 10), and the next from 0 to GetDisplayPercent(2, 10).
            if (map.ProgressBarValue != mapOld || isMiniGameProvided)
            {
                yield return _progressStateFactory(
                    new PirateProgressState.Parameters(
                        MathUtils.GetDisplayPercent(mapOld, map.ProgressBarSize),
                        MathUtils.GetDisplayPercent(isMiniGameProvided? map.ProgressBarSize: map.ProgressBarValue, map.ProgressBarSize),
                        22));
            }

            // After the bar filled for the minigame, the leftover value is shown rising from 0;
            // this is skipped when the new value is 0.
            if (isMiniGameProvided && map.ProgressBarValue > 0)
            {
                yield return _progressStateFactory(
                    new PirateProgressState.Parameters(
                        0,
                        MathUtils.GetDisplayPercent(map.ProgressBarValue, map.ProgressBarSize),
                        25));
            }
            
            if (isMiniGameProvided)
            {
                // These claims run only when enumeration reaches this point, so a caller that
                // stops iterating earlier claims nothing.
                var miniGameTierSmallWinRewards = _rewardsFacade.ClaimModRewards(RewardEvent.MinigameTier);
                yield return _miniGameSmallWinStateFactory(
                    new PirateMiniGameSmallWinState.Parameters(
                        miniGameTierSmallWinRewards,
                        AggregateMinigameRewards(_pirateInfoProvider.MinigameModel.ItemsWon),
                        _pirateInfoProvider.MinigameConfig));
                var minigameTierRewards = _rewardsFacade.ClaimModRewards(RewardEvent.MinigameTierCompletion);
                // The tier-completion state is yielded only when its claim returned at least one
                // reward.
                if (minigameTierRewards.Any())
                {
                    yield return _miniGameTierCompletionStateFactory(
                        new PirateMiniGameTierCompletionState.Parameters(
                            minigameTierRewards,
                            _pirateInfoProvider.MinigameConfig,
                            _pirateInfoProvider.MinigameModel.MapProgressBar.Rewards));
                }
            }
        }

        /// <summary>
        /// Merges minigame rewards for display. Summary and Theme entries are dropped, and the rest
        /// are grouped by type into the group's first item with the summed Amount. E.g. two entries
        /// of one type with 5 and 7 become one entry of 12. Summary entries are then appended
        /// unmerged at the end.
        /// </summary>
        private static IReadOnlyList<RewardModel> AggregateMinigameRewards(IReadOnlyList<RewardModel> rewards)
            =>
                rewards.Where(w => w.Type != RewardType.Summary)
                    .Where(w => w.Type != RewardType.Theme)
                    .GroupBy(g => g.Type)
                    .Select(s =>
                    {
                        var aggregatedItem = s.First();
                        aggregatedItem.Amount = s.Sum(reward => reward.Amount);

                        return aggregatedItem;
                    })
                    .OrderBy(model =>
                    {
                        // The two extra-multiplier currency types sort first, as 0 then 1. OrderBy
                        // is stable, so every other type, all mapped to int.MaxValue, keeps its
                        // grouping order.
                        return model.Type switch
                        {
                            RewardType.CurrencyWithExtraMultiplier => 0,
                            RewardType.CurrencyWithCalculatedExtraMultiplier => 1,
                            _=> int.MaxValue
                        };
                    })
                    .Concat(
                        rewards.Where(w => w.Type == RewardType.Summary)
                    )
                    .ToList();
    }
}
