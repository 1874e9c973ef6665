/*
 * Extends IBanner with an event state built from room event models and a countdown given as a
 * long.
 */
using BB.Features.CityEvents.Models;

namespace BB.Features.FeaturedDocks.Views
{
	public interface ICardBannerComponent : IBanner
	{
		void AsEvent(RoomEventModel[] eventModels);

		void SetCountdown(long time);
	}
}
