/*
 * Declares a bundle view that holds a bundle model, which is set together with a chest view. It
 * exposes a card overlay container and offers an asynchronous pick animation, a reset, and upgrade
 * or downgrade animations.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views {
    using System.Threading.Tasks;

    using BB.Assets;
    using BB.Bingo.RoomBasis.Bff.Common.Models;

    using ContentSystem.Scenes;

    using Monosyne.Scene.V3;

    internal interface IBundleView : IContentView, IDisposableOwner {
        BundleModel DataModel { get; }

        ContainerNode CardOverlayHolder { get; }

        void SetDataModel(BundleModel bundleModel, IContentView chestView);

        /// <summary>
        /// Starts animation with flipping cards
        /// </summary>
        Task StartPickAnimationAsync();

        void Reset();

        void StartUpgradeAnimation();

        void StartDowngradeAnimation();
    }
}
