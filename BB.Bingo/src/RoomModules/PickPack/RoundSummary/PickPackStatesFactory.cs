/*
 * Builds the pick-pack round-summary state from the pick-pack rewards claimed for the round,
 * yielding one state when any were claimed and none otherwise.
 */
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.PickPack.Common;
using BB.Features.Models.Rewards;
using BB.Features.PickPack;
using BB.Utils;
using System.Collections.Generic;
using System.Linq;

namespace BB.Bingo.RoomModules.PickPack.RoundSummary
{
  internal class PickPackStatesFactory : IRoundSummaryStatesSetFactory
  {
    private readonly IPickPackInfoProvider _infoProvider;
    private readonly IRoundSummaryRewardsFacade _rewardsFacade;
    private readonly System.Func<PickPackStateParameters, PickPackState> _stateFactory;

    public PickPackStatesFactory(IPickPackInfoProvider infoProvider,
      IRoundSummaryRewardsFacade rewardsFacade, System.Func<PickPackStateParameters, PickPackState> stateFactory)
    {
      _infoProvider = infoProvider;
      _rewardsFacade = rewardsFacade;
      _stateFactory = stateFactory;
    }

    /// <summary>
    /// Because this is an iterator, ClaimModRewards runs only when the sequence is first
    /// enumerated, not when Create is called.
    /// </summary>
    public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
    {
      var collectedRewards = _rewardsFacade.ClaimModRewards(RewardEvent.PickPack);
      if (collectedRewards.Count > 0)
      {
        // Rewards are grouped by item type, with amounts summed and groups ordered by type, so
        // A:5, B:3, A:2 give [A:7, B:3]. Collected points are summed over all claimed rewards,
        // while total and previous points come from the round model.
        var stateParams = new PickPackStateParameters(
          collectedRewards
            .GroupBy(r => r.Options.PickPack.ItemType)
            .OrderBy(g => g.Key)
            .SelectArray(g => new PickPackItemsModel(g.Key, (int)g.Sum(r => r.Amount))),
          collectedRewards.Sum(r => r.Options.PickPack.Points),
          _infoProvider.RoundModel.Points,
          _infoProvider.RoundModel.PointsBeforeRound,
          _infoProvider.RoundModel.MaxAvailablePackId);

        yield return _stateFactory(stateParams);
      }
    }
  }
}
