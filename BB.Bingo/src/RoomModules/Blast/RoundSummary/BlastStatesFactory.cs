using System;
using System.Collections.Generic;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Blast.Common;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Blast.RoundSummary
{
    /// <summary>
    /// Adds the blast summary state when the round won blast items.
    /// </summary>
    internal class BlastStatesFactory : IRoundSummaryStatesSetFactory
    {
        private readonly IBlastInfoProvider _infoProvider;
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;
        private readonly Func<RoundSummaryStateParameters, BlastState> _createStateFunc;

        public BlastStatesFactory(IBlastInfoProvider infoProvider,
            IRoundSummaryRewardsFacade rewardsFacade,
            Func<RoundSummaryStateParameters, BlastState> createStateFunc)
        {
            _infoProvider = infoProvider;
            _rewardsFacade = rewardsFacade;
            _createStateFunc = createStateFunc;
        }

        public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
        {
            if (!_infoProvider.IsActive)
            {
                yield break;
            }

            // The config the state animates with is set only when the module controller loads;
            // a module that never started gets its error reported and no state.
            if (!_infoProvider.IsModuleActivated)
            {
                context.CollectError(new ReportableError(30033,
                    $"Module: {nameof(Blast)}. Source: {nameof(RoundSummary)}."));
                yield break;
            }

            var rewards = _rewardsFacade.ClaimModRewards(RewardEvent.Blast);
            if (rewards.Count > 0)
            {
                yield return _createStateFunc(new RoundSummaryStateParameters(rewards));
            }
        }
    }
}
