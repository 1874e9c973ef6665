/*
 * Sources of a bet override; None is the default zero value.
 */
namespace BB.Slots.Common.Data.Betting
{
	public enum BetOverrideSource
	{
		None,
		GiftSpins,
		BonusSpins
	}
}
