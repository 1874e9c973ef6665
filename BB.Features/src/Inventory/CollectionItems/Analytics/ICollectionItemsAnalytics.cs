/*
 * Declares analytics reports for opening and leaving a collection item, keyed by city category and
 * item id. previousItemId is nullable, so an open can be reported with no previous item.
 */
using BB.Features.City.Models;
using BB.Features.Inventory.CollectionItems.Models;

namespace BB.Features.Inventory.CollectionItems.Analytics
{
	public interface ICollectionItemsAnalytics
	{
		public void ReportOpenCollectionItem(CityCategory cityCategory, int itemId, int? previousItemId, CollectionItemsChannelJoined channelJoined);

		public void ReportExitCollectionItem(CityCategory cityCategory, int itemId, CollectionItemsMethodExit methodExit);
	}
}
