/*
 * Read side of hidden objects state: game and theme ids, hint and symbol balances, and level
 * availability, each with a matching Updated event. RoundDataUpdated carries two ints plus
 * rewards, the same shape as the arguments of IHiddenObjectsDataUpdater.UpdateRoundData.
 */
using BB.Features.Models.Rewards;
using System;
using System.Collections.Generic;

namespace BB.Features.HiddenObjects.Common
{
	public interface IHiddenObjectsDataProvider
	{
		event Action<int, int> HintsBalanceUpdated;

		event Action<int, int> SymbolsBalanceUpdated;

		event Action<int, int, IReadOnlyList<RewardModel>> RoundDataUpdated;

		event Action<IReadOnlyList<RewardModel>> FinalRewardsUpdated;

		event Action<bool> LevelAvailabilityUpdated;

		int GameId
		{
			get;
		}

		int ThemeId
		{
			get;
		}

		int HintsBalance
		{
			get;
		}

		int SymbolsBalance
		{
			get;
		}

		bool IsLevelAvailable
		{
			get;
		}
	}
}
