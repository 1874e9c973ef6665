/*
 * Builds the dice module's round-summary states, yielding at most one DiceProgressState. Because
 * Create is an iterator, no check runs and no reward is claimed until the sequence is enumerated.
 * It yields nothing when the module is inactive. It reports error 30033 when the module is active
 * but not activated. Otherwise it claims the DiceBuyRound rewards, drops and reports those with
 * undefined item types, and stops if any remaining one lacks dice options. When rewards are left,
 * it totals them per item type, claims the ModRoundEnd boost rewards and hands everything to the
 * injected state factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomModules.Dice.Common;
using BB.Features.Boosts;
using BB.Features.Boosts.Models;
using BB.Features.Dice.Common;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Bingo.RoomModules.Dice.RoundSummary
{
    internal class DiceStatesFactory : IRoundSummaryStatesSetFactory
    {
        /// <summary>
        /// All defined DiceItemType values are cached once. This lets GetDaubRewards spot rewards
        /// whose item type is not a defined member.
        /// </summary>
        private static readonly DiceItemType[] DiceItemTypes = Enum.GetValues(typeof(DiceItemType)).Cast<DiceItemType>().ToArray();
        private readonly Func<DiceProgressStateParameters, DiceProgressState> _createProgressStateFunc;
        private readonly IBoostsManager _boostsManager;
        private readonly IRoundSummaryRewardsFacade _roundSummaryRewardsFacade;
        private readonly IDiceInfoProvider _moduleInfoProvider;

        public DiceStatesFactory(IRoundSummaryRewardsFacade roundSummaryRewardsFacade, IDiceInfoProvider moduleInfoProvider,
            Func<DiceProgressStateParameters, DiceProgressState> createProgressStateFunc, IBoostsManager boostsManager)
        {
            _roundSummaryRewardsFacade = roundSummaryRewardsFacade;
            _moduleInfoProvider = moduleInfoProvider;
            _createProgressStateFunc = createProgressStateFunc;
            _boostsManager = boostsManager;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            if (!_moduleInfoProvider.IsActive)
            {
                yield break;
            }

            if (!_moduleInfoProvider.IsModuleActivated)
            {
                context.CollectError(new ReportableError(30033, "Module: Dice. Source: RoundSummary."));
                yield break;
            }

            var pointsRewards = GetDaubRewards(context);

            // Verification runs after the invalid-type filtering. A single reward with missing
            // options aborts the whole state even though the DiceBuyRound rewards were already
            // claimed.
            if (!VerifyRewards(context, pointsRewards)) yield break;

            if (pointsRewards.Count > 0)
            {
                // Points are summed over all rewards, and amounts are summed per item type in enum
                // order. For example, rewards (A, 2 points, amount 1), (A, 3 points, amount 2) and
                // (B, 1 point, amount 5) give total 6 and items [A: 3, B: 5].
                DiceItemsProgressModel rollsProgressCollected = new DiceItemsProgressModel(
                    pointsRewards.Sum(r => r.Options.Dice.Points),
                    pointsRewards
                        .GroupBy(r => r.Options.Dice.ItemType)
                        .OrderBy(g => g.Key)
                        .Select(g => new DiceItemModel((int) g.Sum(r => r.Amount), g.Key))
                        .ToArray());

                // ModRoundEnd rewards are claimed only on this path, that is, only when some dice
                // points rewards remain.
                var boostRewards = _roundSummaryRewardsFacade.ClaimModRewards(RewardEvent.ModRoundEnd);

                // Union merges the two reward sets and drops duplicates by equality. The
                // expiration comes from the last active DiceBuffer boost, or is null when there is
                // none.
                DiceProgressStateParameters diceProgressStateParameters = new DiceProgressStateParameters(
                    pointsRewards.Union(boostRewards).ToArray(),
                    rollsProgressCollected,
                    _moduleInfoProvider.RoundModel.Progress,
                    _moduleInfoProvider.ConfigModel,
                    _boostsManager.GetActiveBoosts()
                        .LastOrDefault(b => b.Type == BoostType.DiceBuffer)?.Expiration);

                yield return _createProgressStateFunc.Invoke(diceProgressStateParameters);
            }
        }

        private IReadOnlyCollection<RewardModel> GetDaubRewards(RoundSummaryContext context)
        {
            var pointsRewards = _roundSummaryRewardsFacade.ClaimModRewards(RewardEvent.DiceBuyRound);

            // Comparing to true leaves out rewards whose Options or Dice is null. Those are not
            // counted as failed here and are caught by VerifyRewards instead.
            RewardModel[] failedRewards = pointsRewards
                .Where(r => r.Options?.Dice?.ItemType.NotIn(DiceItemTypes) == true)
                .ToArray();

            if (failedRewards.Length > 0)
            {
                var itemsAsString = string.Join(", ", failedRewards.Select(r => r.ToString()));
                context.CollectError(new ReportableError(103005, $"Following dice rewards has invalid item type: {itemsAsString}"));

                // Only rewards with a defined item type are returned, as a new array, after the
                // invalid ones are reported.
                return pointsRewards.Except(failedRewards).ToArray();
            }

            return pointsRewards;
        }

        private static bool VerifyRewards(RoundSummaryContext context, IReadOnlyCollection<RewardModel> pointsRewards)
        {
            // Any reward whose Options or Dice is null is reported with error 103005, and the
            // method returns false.
            var corruptedRewards = pointsRewards.Where(r => r.Options?.Dice == null).ToList();
            if (corruptedRewards.Count > 0)
            {
                var itemsAsString = string.Join(", ", corruptedRewards.Select(r => r.ToString()));
                context.CollectError(new ReportableError(103005, $"Following dice rewards has corrupted options: {itemsAsString}"));

                return false;
            }

            return true;
        }
    }
}
