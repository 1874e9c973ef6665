using BB.Features.FeaturedDocks.Models;
using Core.Events;

namespace BB.Features.FeaturedDocks
{
	/// <summary>
	/// The docks' current configuration and the stream of dock item types published on the aggregator.
	/// </summary>
	public class FeaturedDockDocument
	{
		public FeaturedDocksConfiguration Configuration { get; set; }

		public readonly EventSource<FeaturedDocksConfiguration> ConfigurationUpdated = new EventSource<FeaturedDocksConfiguration>();

		public readonly EventSource<ItemType> EventStream;

		public FeaturedDockDocument(EventSource<ItemType> eventStream) => EventStream = eventStream;
	}
}
