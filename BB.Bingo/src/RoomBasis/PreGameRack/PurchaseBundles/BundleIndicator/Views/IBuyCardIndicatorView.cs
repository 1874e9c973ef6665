/*
 * Declares one indicator badge with a read-only active flag, hiding, regular or promo items set
 * for a mode index, and asynchronous mode switching.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views {
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Assets;
    using BB.Bingo.Room.Modules.Common.Models;

    using ContentSystem.Scenes;

    public interface IBuyCardIndicatorView : IContentView, IDisposableOwner {
        bool IsActive { get; }

        void Hide();

        void SetItem(RoundItemsModel model, int modeIndex);

        void SetPromoItem(RoundItemsModel model, int modeIndex);

        Task SetModeAsync(int modeIndex, CancellationToken token);

        /// <summary>
        /// Receives the start and end mode indices and returns a cancellable task.
        /// </summary>
        Task ShowUpdateModeAnimationAsync(int fromModeIndex, int toModeIndex, CancellationToken token);
    }
}
