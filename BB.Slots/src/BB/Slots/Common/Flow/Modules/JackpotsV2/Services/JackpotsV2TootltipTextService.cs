/*
 * Builds minimum-bet tooltip texts for jackpots from the bet list. It subscribes to bet changes at
 * construction and unsubscribes on the first change. The texts are therefore built and raised at
 * most once, and only when the slot has jackpots.
 */
using System;
using System.Collections.Generic;
using BB.MonosyneExt;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Common.Flow.Modules.JackpotsV2.Services
{
	internal class JackpotsV2TootltipTextService : IJackpotsV2TooltipTextService
	{
		private readonly IJackpotsV2DataStorage _dataStorage;

		private readonly IBettingManager _bettingManager;

		/// <summary>
		/// Starts with an empty handler so raising the event needs no null check.
		/// </summary>
		public event Action<Dictionary<string, string>> TextUpdated = delegate
		{
		};

		public JackpotsV2TootltipTextService(IJackpotsV2DataStorage storage, IBettingManager bettingManager)
		{
			_dataStorage = storage;
			_bettingManager = bettingManager;
			_bettingManager.BetChanged += OnBetChanged;
		}

		private void OnBetChanged(SpinBet bet)
		{
			_bettingManager.BetChanged -= OnBetChanged;
			if (!_dataStorage.HasJackpotsV2)
			{
				return;
			}
			List<SpinBet> changeEligibleBets = GetChangeEligibleBets(_dataStorage.CurrentInfo);
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			for (int i = 0; i < changeEligibleBets.Count; i++)
			{
				dictionary.Add($"tf_min_bet_{i}", changeEligibleBets[i].TotalBet.ToCommaSeparatedString());
			}
			this.TextUpdated(dictionary);
		}

		private List<SpinBet> GetChangeEligibleBets(JackpotsV2Model data)
		{
			List<SpinBet> list = new List<SpinBet>();
			// Starting at -1 means the first bet is always added. After that, a bet is kept
			// whenever the length of its eligible array differs from the previous bet's. Example:
			// lengths 1,1,2,2,3 keep the bets at positions 0, 2 and 4, which become tf_min_bet_0
			// to tf_min_bet_2.
			int previousEligibleCount = -1;
			foreach (SpinBet allBet in _bettingManager.AllBets)
			{
				int index = allBet.Index;
				if (data.Eligible[index].Length != previousEligibleCount)
				{
					previousEligibleCount = data.Eligible[index].Length;
					list.Add(allBet);
				}
			}
			return list;
		}
	}
}
