/*
 * Declares one conversion from a FeaturedDockConfiguration into a FeaturedConfigurationModel.
 */
using BB.Features.FeaturedDocks;

namespace BB.Features.Facelift.UserInterface.Featured.Models
{
	public interface IFeaturedConfigurationModelFactory
	{
		FeaturedConfigurationModel Create(FeaturedDockConfiguration configuration);
	}
}
