/*
 * Lists dock icon kinds with explicit values zero to five, Default last.
 */
namespace BB.Features.FeaturedDocks.Models
{
	public enum Icon
	{
		Events = 0,
		Seasonal = 1,
		Bonus = 2,
		HighRollers = 3,
		Slots = 4,
		Default = 5
	}
}
