/*
 * Builds the ordered list of tutorial steps from the number of modes in the BFF model. One intro
 * step comes first, then one increase step for each mode after the first, then a finish step that
 * gets the mode count and the services it needs.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Steps;
using BB.Bingo.Common.Session;
using BB.Features.Communication.Bff;
using BB.Features.Rewards;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial
{
    internal class TutorialRackStepsFactory : ITutorialRackStepsFactory
    {
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IBffApi _bffApi;
        private readonly IBingoSession _bingoSession;
        private readonly IRewardsManager _rewardsManager;

        public TutorialRackStepsFactory(
            IBffModuleInfoProvider bffModuleInfoProvider,
            IBffApi bffApi,
            IBingoSession bingoSession,
            IRewardsManager rewardsManager
        )
        {
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bffApi = bffApi;
            _bingoSession = bingoSession;
            _rewardsManager = rewardsManager;
        }

        public IReadOnlyList<ITutorialRackStep> Create()
        {
            int totalModes = _bffModuleInfoProvider.Model.Modes.Length;

            var result = new List<ITutorialRackStep>();
            result.Add(new TryNowStep());

            // Starts at 1, so the first mode needs no increase step. With three modes the list is
            // TryNow, Increase(1), Increase(2), Finish(3), four steps; with one or zero modes it
            // is only TryNow and Finish.
            for (var stepId = 1; stepId < totalModes; stepId++)
            {
                result.Add(new IncreaseModeStep(stepId));
            }

            result.Add(new FinishStep(totalModes, _bffApi, _bingoSession, _rewardsManager));

            return result;
        }
    }
}
