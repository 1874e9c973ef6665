/*
 * Lists item lock kinds, with None at zero and so the default value, then Level and City.
 */
namespace BB.Features.FeaturedDocks.Models
{
	public enum ItemLockType
	{
		None,
		Level,
		City
	}
}
