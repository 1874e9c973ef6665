/*
 * Sets the configuration for each pre-game rack tab; an instance is passed to the base constructor
 * of PurchaseBundlesController. The info and wait tabs use the shared Caching preset, the
 * events-details and new-segment tabs use Default, and the select-bundle and tutorial tabs use
 * explicit flag sets.
 */
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Controllers.MultiTab;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles
{
    internal class PurchaseBundlesTabConfigurationsProvider : TabConfigrationsProviderBase<PreGameRackTabs>
    {
        public PurchaseBundlesTabConfigurationsProvider()
        {
            AddConfiguration(PreGameRackTabs.SelectBundlesModeRack, new TabConfiguration(true, false, true));
            AddConfiguration(PreGameRackTabs.InfoRack, TabConfiguration.Caching);
            AddConfiguration(PreGameRackTabs.WaitRack, TabConfiguration.Caching);
            AddConfiguration(PreGameRackTabs.EventsDetailsRack, TabConfiguration.Default);
            AddConfiguration(PreGameRackTabs.NewSegmentRack, TabConfiguration.Default);
            // The tutorial tab is the only tab that sets all three flags to false.
            AddConfiguration(PreGameRackTabs.TutorialRack, new TabConfiguration(false, false, false));
        }
    }
}
