/*
 * Declares a holder view that takes badge views by index and passes on regular items, promo items
 * and mode changes, which carry both a card index and a mode index.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views {
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Assets;
    using BB.Bingo.Room.Modules.Common.Models;

    using ContentSystem.Scenes;

    public interface IBuyCardIndicatorBadgeHolderView : IContentView, IDisposableOwner {
        bool IsActive {
            get; set;
        }

        void SetBadgeView(IBuyCardIndicatorView view, int index);

        void SetItem(RoundItemsModel model, int cardsIndex, int modeIndex);

        void SetPromoItem(RoundItemsModel model, int cardsIndex, int modeIndex);

        Task SetModeAsync(int modeIndex, CancellationToken token);

        /// <summary>
        /// Takes the old and the new mode index so the animation can run between them; the returned
        /// task can be cancelled.
        /// </summary>
        Task ShowUpdateModeAnimationAsync(int fromModeIndex, int toModeIndex, CancellationToken token);
    }
}
