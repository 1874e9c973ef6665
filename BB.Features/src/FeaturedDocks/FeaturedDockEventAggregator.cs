using BB.Features.FeaturedDocks.Models;
using Core.Events;

namespace BB.Features.FeaturedDocks
{
	/// <summary>
	/// Shared bus between the dock controllers and their icons. BonusTabUnlocked is historical, so
	/// late subscribers still learn of an earlier unlock.
	/// </summary>
	public class FeaturedDockEventAggregator
	{
		//Collapsed Dock

		public readonly EventSource ShowCollapsedFeaturedDockRequested = new EventSource();

		public readonly EventSource HideCollapsedFeaturedDockRequested = new EventSource();

		public readonly EventSource CollapsedFeaturedDockCompleted = new EventSource();

		public readonly EventSource ShowCollapsedFeaturedDockIconsRequested = new EventSource();

		public readonly EventSource HideCollapsedFeaturedDockIconsRequested = new EventSource();

		public readonly EventSource SwitchCollapsedToExpandedDockRequested = new EventSource();

		//Expanded Dock

		public readonly EventSource ShowExpandedFeaturedDockRequested = new EventSource();

		public readonly EventSource HideExpandedFeaturedDockRequested = new EventSource();

		public readonly EventSource ExpandedFeaturedDockCompleted = new EventSource();
		
		public readonly EventSource<ItemType> FeatureIsClosed = new EventSource<ItemType>();

		public readonly EventSource CollapsedItemsUnlocked = new EventSource();

		public readonly EventSource<ItemType> FeatureIconUnlocked = new EventSource<ItemType>();

		public readonly HistoricalEventSource BonusTabUnlocked = new HistoricalEventSource();

		public readonly FeaturedDockDocument FeaturedDockDocument;

		/// <summary>
		/// The document's stream of dock item types is the icons' FeatureIconUnlocked, so whoever
		/// waits on it hears each icon the dock unlocks.
		/// </summary>
		public FeaturedDockEventAggregator() => FeaturedDockDocument = new FeaturedDockDocument(FeatureIconUnlocked);

		/// <summary>
		/// Stores the configuration in the document; raises ConfigurationUpdated when asked to, which the
		/// docks' configuration provider passes on to the docks.
		/// </summary>
		public void UpdateConfiguration(FeaturedDocksConfiguration configuration, bool notify)
		{
			FeaturedDockDocument.Configuration = configuration;

			if (notify)
				FeaturedDockDocument.ConfigurationUpdated.Raise(configuration);
		}

		/// <summary>
		/// Delivers the special events tab unlock to the document's event stream (FeatureIconUnlocked) as
		/// a SpecialEvents item.
		/// </summary>
		public void Publish(SpecialEventTabUnlockedEvent e) => FeaturedDockDocument.EventStream.Raise(ItemType.SpecialEvents);
	}
}
