/*
 * Contract for a slot's bet state: the full and unlocked bet lists, the active bet, line count, a
 * minimal total bet, and a temporary override that can be set and removed, with events raised when
 * the bet list or the active bet changes.
 */
using BB.Slots.Common.Networking.Models;
using System;
using System.Collections.Generic;

namespace BB.Slots.Common.Data.Betting
{
	public interface IBettingManager
	{
		SpinBet ActiveBet { get; }
		int LinesCount { get; }
		int FirstBetIndex { get; }
		int LastBetIndex { get; }
		IEnumerable<SpinBet> AllBets { get; }
		IEnumerable<SpinBet> UnlockedBets { get; }
		int MinimalTotalBet { get; }
		bool PlaysOnMinimalBet { get; }

		void OverrideBet(SpinBet bet);
		void RemoveBetOverride();

		int GetInitialBetIndex();

		/// <summary>
		/// checkBalance is optional and is true unless a caller passes false.
		/// </summary>
		void SetActiveBet(int index, bool checkBalance = true);
		/// <summary>
		/// The bool result tells the caller whether the maximal bet was set.
		/// </summary>
		bool TrySetMaximalBet();

		void UpdateBets();
		void AppendBetInfo(SpinRequest request);

		event Action<IEnumerable<SpinBet>> BetListChanged;
		event Action<SpinBet> BetChanged;
	}
}
