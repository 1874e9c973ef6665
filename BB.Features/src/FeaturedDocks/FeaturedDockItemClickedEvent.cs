/*
 * Bubbling event carrying the dock item whose icon was clicked.
 */
using BB.Controllers;
using BB.Features.FeaturedDocks.Models;

namespace BB.Features.FeaturedDocks
{
	public class FeaturedDockItemClickedEvent : IEvent
	{
		public readonly Item Item;

		public FeaturedDockItemClickedEvent(Item item)
		{
			Item = item;
		}
	}
}
