/*
 * Builds the coloring event's round-summary state from the rewards claimed for the round. Create
 * is a lazy iterator, so none of its checks or claims run until the result is enumerated, and each
 * enumeration yields at most one ColoringState. It reads the activation flags, round model and
 * config from the shared info provider. It takes rewards from the rewards facade and hands the
 * assembled parameters to the injected factory function.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Coloring.Common;
using BB.Bingo.RoomModules.Coloring.Common.Models;
using BB.Features.Coloring.Common.Models;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Models.Rewards;
using BB.Logging;
using BB.Utils;

namespace BB.Bingo.RoomModules.Coloring.RoundSummary
{
    internal class ColoringStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IRoundSummaryRewardsFacade _roundSummaryRewardsFacade;
        private readonly IColoringInfoProvider _infoProvider;
        /// <summary>
        /// Turns the collected parameters into the state object. Create calls it at most once per
        /// enumeration, and only when there are between one and three rewards.
        /// </summary>
        private readonly Func<ColoringStateParameters, ColoringState> _createColoringStateFunc;

        public ColoringStatesFactory(IRoundSummaryRewardsFacade roundSummaryRewardsFacade,
            IColoringInfoProvider infoProvider,
            Func<ColoringStateParameters, ColoringState> createColoringStateFunc)
        {
            _roundSummaryRewardsFacade = roundSummaryRewardsFacade;
            _infoProvider = infoProvider;
            _createColoringStateFunc = createColoringStateFunc;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            // An inactive event adds no summary state.
            if (_infoProvider.IsActive == false)
            {
                yield break;
            }

            // The event is active but OnStart never marked the module as activated. The error is
            // reported and the summary is skipped.
            if (_infoProvider.IsModuleActivated == false)
            {
                context.CollectError(new ReportableError(30033,
                    $"Module: {nameof(Coloring)}. Source: {nameof(RoundSummary)}."));

                yield break;
            }

            // Rewards are claimed only after both activation checks pass, so an inactive or
            // unactivated event leaves them unclaimed here.
            var rewards = _roundSummaryRewardsFacade.ClaimModRewards(RewardEvent.ColoringNormal);
            // More than three rewards is treated as invalid. The rewards are logged and no state
            // is shown.
            if (rewards.Count > 3)
            {
                Log.Error($"Rewards more than 3. (rewards = {string.Join("; ", rewards.Select(r => $"Type = {r.Type}, Event = {r.Event}, ItemId = {r.ItemId}"))})");
                yield break;
            }

            // If there are no rewards, no summary state is produced.
            if (rewards.Count > 0)
            {
                // Sorting by item type keeps the display order independent of the order the
                // rewards arrive in. For example, rewards of types B (amount 2) and A (amount 5)
                // become the models A:5 then B:2.
                var itemModels = rewards
                    .OrderBy(r => r.Options.Coloring.ItemType)
                    .Select(r => new ColoringItemModel(r.Options.Coloring.ItemType, r.Amount))
                    .ToArray(rewards.Count);

                // The total is the sum of each reward's coloring points, so two rewards worth 10
                // and 15 points give 25.
                var parameters = new ColoringStateParameters(rewards, itemModels, rewards.Sum(r => r.Options.Coloring.Points),
                    _infoProvider.RoundModel, _infoProvider.Config);

                yield return _createColoringStateFunc(parameters);
            }
        }

        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(ColoringStatesFactory), LogCategory.Bingo);
    }
}
