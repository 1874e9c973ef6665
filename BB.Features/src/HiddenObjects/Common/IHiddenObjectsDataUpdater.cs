/*
 * Internal write side paired with IHiddenObjectsDataProvider. It adds to the hint and symbol
 * balances, sets round and final rewards, and applies a whole GameDataModel.
 */
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.Models.Rewards;
using System.Collections.Generic;

namespace BB.Features.HiddenObjects.Common
{
	internal interface IHiddenObjectsDataUpdater
	{
		void AddHints(int value);

		void AddSymbols(int value);

		void UpdateRoundData(int activeLevel, int lastLevel, IReadOnlyList<RewardModel> activeRewards);

		void UpdateFinalRewards(IReadOnlyList<RewardModel> activeRewards);

		void UpdateData(GameDataModel gameData);
	}
}
