/*
 * None is an alias of Undefinded; both are zero and compare equal.
 */
namespace BB.Slots.Common.Data
{
	public enum PromotionType
	{
		Undefinded,
		Album,
		None = Undefinded
	}
}
