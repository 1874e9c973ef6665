/*
 * Sets the caching flag for each of the five pre-game rack tabs that PurchaseCardsController
 * passes to its base class.
 */
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Controllers.MultiTab;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs
{
	internal class PreGameRackTabConfigurationsProvider : TabConfigrationsProviderBase<PreGameRackTabs>
	{
		public PreGameRackTabConfigurationsProvider()
		{
			// The selection, info and event-details tabs have caching enabled, while the wait and
			// new-segment tabs, below, have it turned off.
			AddConfiguration(PreGameRackTabs.SelectBundlesModeRack, new TabConfiguration(isCacheEnabled: true));
			AddConfiguration(PreGameRackTabs.InfoRack, new TabConfiguration(isCacheEnabled: true));
			AddConfiguration(PreGameRackTabs.WaitRack, new TabConfiguration(isCacheEnabled: false));
			AddConfiguration(PreGameRackTabs.EventsDetailsRack, new TabConfiguration(isCacheEnabled: true));
			AddConfiguration(PreGameRackTabs.NewSegmentRack, new TabConfiguration(isCacheEnabled: false));
		}
	}
}
