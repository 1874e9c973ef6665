/*
 * Declares a sized event template view whose icon and description setters return an
 * IEventTemplateView, which allows chained calls.
 */
using BB.Assets;
using BB.Features.CityEvents.Models;

namespace BB.Features.FeaturedDocks.Views.Events
{
	public interface IEventTemplateView : IContentView
	{
		int Width { get; }

		int Height { get; }

		IEventTemplateView WithIcon(RoomEventTypes type);

		IEventTemplateView WithDescription(string description1, string description2);
	}
}
