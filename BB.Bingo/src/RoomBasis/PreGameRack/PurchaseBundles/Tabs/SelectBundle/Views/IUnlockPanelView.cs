/*
 * Declares an unlock panel content view configured from an availability model.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views {
    using BB.Assets;
    using BB.Bingo.RoomBasis.Bff.Common.Models;

    using ContentSystem.Scenes;

    internal interface IUnlockPanelView : IContentView, IDisposableOwner {
        void SetUnlockPanel(AvailabilityModel model);
    }
}
