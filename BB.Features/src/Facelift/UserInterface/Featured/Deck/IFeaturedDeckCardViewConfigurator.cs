/*
 * Declares one call that sets up a given ICardView from a FeaturedCityModel.
 */
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.FeaturedDocks.Views;

namespace BB.Features.Facelift.UserInterface.Featured.Deck
{
	public interface IFeaturedDeckCardViewConfigurator
	{
		void Configure(ICardView view, FeaturedCityModel city);
	}
}
