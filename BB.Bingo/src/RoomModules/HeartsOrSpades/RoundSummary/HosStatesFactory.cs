/*
 * Builds the Hearts or Spades round-summary states. Create yields at most one HosState: only when
 * the mod is active, a minigame is provided, ladder-win rewards were claimed and some level is
 * won. It works out the big-win flag, the extra rewards and the reward order, then passes the
 * parameters to the injected factory delegate.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.HeartsOrSpades.Common;
using BB.Features.Models.Rewards;


namespace BB.Bingo.RoomModules.HeartsOrSpades.RoundSummary
{
	internal class HosStatesFactory: IRoundSummaryStatesSetFactory
	{
		private readonly IRoundSummaryRewardsFacade _rewardsFacade;
		private readonly System.Func<HosState.Parameters, HosState> _createHosStateFunc;
		private readonly IHosInfoProvider _hosInfoProvider;

		public HosStatesFactory(IHosInfoProvider hosInfoProvider,
			IRoundSummaryRewardsFacade rewardsFacade, System.Func<HosState.Parameters, HosState> createHosStateFunc)
		{
			_rewardsFacade = rewardsFacade;
			_createHosStateFunc = createHosStateFunc;
			_hosInfoProvider = hosInfoProvider;
		}


		/// <summary>
		/// Because this is an iterator, nothing here runs, the reward claim included, until the
		/// result is enumerated.
		/// </summary>
		public IEnumerable<RoundSummaryState> Create(RoundSummaryContext context)
		{
			if (!_hosInfoProvider.IsActive || !_hosInfoProvider.IsMinigameProvided)
				yield break;

			var rewardsList = _rewardsFacade.ClaimModRewards(RewardEvent.HosLadderLevelWin);
			var levelsList = _hosInfoProvider.MinigameModel.Levels;

			if (rewardsList.Count > 0 && levelsList.Count > 0)
			{
				var lastWonLevelModel = levelsList.LastOrDefault(l => l.IsWon);

				if (lastWonLevelModel == null)
					yield break;

				// It is a big reward when the highest won level is the ladder's last. The
				// additional rewards come from the highest won level that has them, or are null.
				var isBigReward = lastWonLevelModel == levelsList.Last();
				var sortedRewards = MoveWonRewardToFirstSort(lastWonLevelModel.CurrentReward, rewardsList.ToList());
				var additionalRewards = levelsList.LastOrDefault(l => l.HasAdditionalRewards && l.IsWon)?.AdditionalRewards;

				var parameters = new HosState.Parameters(sortedRewards, levelsList, isBigReward, additionalRewards);
				yield return _createHosStateFunc(parameters);
			}
		}

		/// <summary>
		/// Moves the first reward that matches the won level's reward by type and amount to the
		/// front. For example, [A 50, B 5, A 100] with a won reward of A 100 becomes [A 100, A 50,
		/// B 5]. With no match, the order stays as it was. The list is changed in place, so Create
		/// passes a ToList copy.
		/// </summary>
		private static IReadOnlyList<RewardModel> MoveWonRewardToFirstSort(RewardModel wonLevelReward, List<RewardModel> rewards)
		{
			var reward = rewards.FirstOrDefault(r => r.Type == wonLevelReward.Type && r.Amount == wonLevelReward.Amount);

			if (reward != null)
			{
				rewards.Remove(reward);
				rewards.Insert(0, reward);
			}

			return rewards;
		}
	}
}
