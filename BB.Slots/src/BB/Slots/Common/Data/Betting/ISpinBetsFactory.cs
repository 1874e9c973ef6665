/*
 * Builds bet lists for a city level and line count, builds single overridden bets, and applies an
 * interval to an existing bet.
 */
using BB.Slots.Common.Networking.Models.Machine;

namespace BB.Slots.Common.Data.Betting
{
	public interface ISpinBetsFactory
	{
		SpinBet GenerateOverriddenBet(int betValue, BetOverrideSource overrideSource);
		SpinBet[] GenerateBets(int cityLevel, int linesCount);
		void ConfigureBetByInterval(SpinBet bet, BetIntervalModel interval);
	}
}
