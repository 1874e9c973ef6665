/*
 * Base info page contract: a content view that owns disposables and can be activated and
 * deactivated.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages {
    using BB.Assets;

    using ContentSystem.Scenes;

    internal interface IPurchaseBundlesInfoPage : IContentView, IDisposableOwner {
        void Activate();

        void Deactivate();
    }
}
