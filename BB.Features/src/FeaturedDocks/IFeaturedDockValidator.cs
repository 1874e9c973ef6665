/*
 * Declares two bool checks on a Dock, Validate and ValidateTabs.
 */
using BB.Features.FeaturedDocks.Models;

namespace BB.Features.FeaturedDocks
{
	public interface IFeaturedDockValidator
	{
		bool Validate(Dock dock);

		bool ValidateTabs(Dock dock);
	}
}
