/*
 * Builds the meta challenge round summary state from the rewards claimed for this round. As an
 * iterator, it does nothing until the caller enumerates it. It yields nothing when the module is
 * inactive or no valid rewards remain; otherwise it yields one MetaChallengeState. The rewards are
 * claimed, filtered and summed into win points, and grouped into per-type items for the summary
 * view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomModules.MetaChallenge.Common;
using BB.Features.Models.Rewards;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;

namespace BB.Bingo.RoomModules.MetaChallenge.RoundSummary
{
    internal class MetaChallengeStateFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IMetaChallengeModuleInfoProvider _metaChallengeModuleInfoProvider;
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;
        private readonly Func<MetaChallengeStateParameters, MetaChallengeState> _createMetaChallengeStateFunc;
        private readonly IErrorHandler _errorHandler;

        public MetaChallengeStateFactory(
            IMetaChallengeModuleInfoProvider metaChallengeModuleInfoProvider,
            IRoundSummaryRewardsFacade rewardsFacade,
            Func<MetaChallengeStateParameters, MetaChallengeState> createMetaChallengeStateFunc,
            IErrorHandler errorHandler)
        {
            _metaChallengeModuleInfoProvider = metaChallengeModuleInfoProvider;
            _rewardsFacade = rewardsFacade;
            _createMetaChallengeStateFunc = createMetaChallengeStateFunc;
            _errorHandler = errorHandler;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            if (!_metaChallengeModuleInfoProvider.IsActive)
            {
                yield break;
            }

            // ToArray runs the claim and the filter once. Each invalid reward is then reported a
            // single time, and the result can be read twice below.
            var metaChallengeRewards =
                _rewardsFacade.ClaimModRewards(RewardEvent.MetaChallenge).Where(rewardModel =>
                {
                    // A reward without MetaChallenge options can't supply points or an item type.
                    // It is reported through the silent handler with code 60010 and dropped, so
                    // the other rewards are still shown.
                    if (rewardModel.Options?.MetaChallenge == null)
                    {
                        ((ISilentErrorHandler) _errorHandler).Handle(new ReportableError(
                            60010,
                            $"Reward {rewardModel.Type} has invalid options"));
                        return false;
                    }

                    return true;
                }).ToArray();

            if (metaChallengeRewards.Length == 0)
            {
                yield break;
            }

            // Example: rewards with type Medium amount 100 points 5, Medium amount 50 points 3,
            // and Big amount 200 points 10 give win points 18.
            var metaChallengeWinPoints =
                metaChallengeRewards.Sum(r => r.Options.MetaChallenge.Points);
            // The same rewards form two items, Medium 150 and Big 200, sorted by the enum value of
            // the item type. Each group's amount sum is cast to int for the model.
            var metaChallengeItems = metaChallengeRewards
                .GroupBy(r => r.Options.MetaChallenge.ItemType)
                .OrderBy(g => g.Key)
                .Select(g => new MetaChallengeProgressItemModel((int) g.Sum(r => r.Amount), g.Key))
                .ToArray();
            // Total points are read from the module info model, not from the rewards, and are
            // passed with the win points so the view can show the total before and after.
            var parameters = new MetaChallengeStateParameters(
                metaChallengeRewards,
                metaChallengeItems,
                _metaChallengeModuleInfoProvider.InfoModel.MetaChallengeTotalPoints,
                metaChallengeWinPoints);

            yield return _createMetaChallengeStateFunc(parameters);
        }
    }
}
