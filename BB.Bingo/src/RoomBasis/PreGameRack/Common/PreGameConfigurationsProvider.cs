/*
 * Registers the two purchase tab types, PurchaseCards and PurchaseBundles, each with a
 * TabConfiguration built with false.
 */
using BB.Controllers.MultiTab;

namespace BB.Bingo.RoomBasis.PreGameRack.Common
{
    internal class PreGameConfigurationsProvider : TabConfigrationsProviderBase<PurchaseCardsTypes>
    {
        public PreGameConfigurationsProvider()
        {
            this.AddConfiguration(PurchaseCardsTypes.PurchaseCards, new TabConfiguration(false));
            this.AddConfiguration(PurchaseCardsTypes.PurchaseBundles, new TabConfiguration(false));
        }
    }
}
