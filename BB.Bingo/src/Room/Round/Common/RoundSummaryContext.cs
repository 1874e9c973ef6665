/*
 * Holds the shared state of one round summary: fixed info about the city, round, progress and
 * view, plus mutable reward lists. Rewards added through AddRewardsToDispatch go into both a
 * permanent won list and a pending dispatch list. The Extract methods drain only the pending list,
 * so the won list keeps everything for GetUniqueRewards. Each method that changes a list raises
 * PropertyChanged so observers can refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.EndRound.RoundSummary.Common.Models;
using BB.Bingo.Room.Round.Common.Models;
using BB.Bingo.RoomModules.WheelOfOffers.Common.Models;
using BB.Features.Communication.EndRound.Model;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Bingo.Room.Round.Common
{
  public class RoundSummaryContext: IObservableItem
  {
    public readonly CityInfo CityInfo;
    public readonly CityProgressInfo CityProgressInfo;
    public readonly WheelOfOffersProgressInfo WooProgressInfo;
    public readonly ReachLevelInfo ReachLevelInfo;
    public StarsProgressContext StarsProgressContext = null;
    public readonly RoundSummaryViewInfo SummaryViewInfo;
    public readonly BingoRoundInfo RoundInfo;
    public IReadOnlyCollection<ChestModel> Chests = new ChestModel[0];
    public IReadOnlyCollection<RewardModel> CardsRewards = new RewardModel[0];
    public IReadOnlyCollection<RewardModel> RanksRewards = new RewardModel[0];

    private readonly List<RewardModel> _rewardsToDispatch = new List<RewardModel>();
    private readonly List<RewardModel> _wonRewards = new List<RewardModel>();
    private readonly List<ReportableError> _errors = new List<ReportableError>();

    public RoundSummaryContext(
      CityInfo cityInfo, 
      BingoRoundInfo roundInfo,
      CityProgressInfo cityProgressInfo, 
      RoundSummaryViewInfo summaryViewInfo,
      WheelOfOffersProgressInfo wooProgressInfo,
      ReachLevelInfo reachLevelInfo)
    {
      CityInfo = cityInfo;
      RoundInfo = roundInfo;
      CityProgressInfo = cityProgressInfo;
      SummaryViewInfo = summaryViewInfo;
      WooProgressInfo = wooProgressInfo;
      ReachLevelInfo = reachLevelInfo;
    }

    public IReadOnlyList<ReportableError> Errors => _errors;
    public IReadOnlyCollection<RewardModel> RewardsToDispatch => _rewardsToDispatch;
    public IReadOnlyCollection<RewardModel> WonRewards => _wonRewards;
      

    /// <summary>
    /// Starts with an empty handler, so raising the event never needs a null check.
    /// </summary>
    public event System.Action PropertyChanged = () => {};

    public void CollectError(ReportableError error)
    {
      _errors.Add(error);
      PropertyChanged();
    }

    public IReadOnlyCollection<RewardModel> ExtractRewardFromDispatch(RewardType rewardType)
    {
      // Matches are copied into an array first, because removing items from the list while a lazy
      // query still enumerates it would throw.
      var reward = _rewardsToDispatch.Where(r => r.Type == rewardType).ToArray();

      // When nothing matches, the list is left unchanged and no change event is raised.
      if (!reward.Any())
      {
        return new RewardModel[0];
      }

      foreach (var rewardModel in reward)
      {
        _rewardsToDispatch.Remove(rewardModel);
      }
      
      PropertyChanged();
      return reward;
    }
    
    public IReadOnlyCollection<RewardModel> ExtractAllRewards()
    {
      if (!_rewardsToDispatch.Any())
      {
        return new RewardModel[0];
      }
      
      var rewards = _rewardsToDispatch.ToArray();
      
      _rewardsToDispatch.Clear();
      PropertyChanged();
      return rewards;
    }

    public void AddRewardsToDispatch(IReadOnlyCollection<RewardModel> rewards)
    {
      // The same rewards are appended to both lists, so extracting them later does not remove them
      // from WonRewards.
      _wonRewards.AddRange(rewards);
      _rewardsToDispatch.AddRange(rewards);
      
      PropertyChanged();
    }
    
    public IReadOnlyCollection<RewardModel> GetUniqueRewards(RewardType type, Func<RewardModel, bool> condition)
    {
      // Keeps rewards of the given type that have a positive amount and pass the condition, then
      // keeps one per ItemId, the first in won order. For example, two matching rewards with
      // ItemId 5 and one with ItemId 7 yield two entries: the first ItemId 5 reward and the ItemId
      // 7 reward.
      return _wonRewards
        .Where(r => r.Type == type && r.Amount > 0 && condition(r))
        .GroupBy(r => r.ItemId)
        .Select(g => g.First())
        .ToList();
    }
  }
}
