/*
 * Bet scheme tags; an unset field defaults to Undefined, which is zero.
 */
namespace BB.Slots.Common.Data.Betting
{
	public enum BetType
	{
		Undefined,
		Version1,
		Version2
	}
}
