/*
 * Declares synchronous creation of the modes tutorial view for a given city collection type.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial {
    using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Views;
    using BB.Features.City.Models;

    internal interface ITutorialRackViewFactory {
        ITutorialRackView CreateModesTutorialView(CollectionType cityCollectionType);
    }
}
