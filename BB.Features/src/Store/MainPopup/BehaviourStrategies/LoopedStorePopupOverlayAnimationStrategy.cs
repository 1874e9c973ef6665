/*
 * Overlay strategy for the LoopedOverlayAnimation type. The shared base decides when the overlay
 * is shown, this class builds it as a plain UiControl from the resolved overlay path, and showing
 * it triggers nothing extra.
 */
using BB.Assets;
using BB.Features.ErrorHandling;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Store.Common;

namespace BB.Features.Store.MainPopup.BehaviourStrategies
{
    internal class LoopedStorePopupOverlayAnimationStrategy : StorePopupOverlayAnimationBehaviourStrategyBase<UiControl>
    {
        private readonly IUiFactory _uiFactory;
        /// <summary>
        /// Kept here as well because the base class keeps its own copy private.
        /// </summary>
        private readonly IStorePathResolver _storePathResolver;

        public LoopedStorePopupOverlayAnimationStrategy(IUiFactory uiFactory, IErrorHandler errorHandler, IDownloadRemoteResourceCommand downloadRemoteResourceCommand, IStorePathResolver storePathResolver)
            : base(errorHandler, downloadRemoteResourceCommand, storePathResolver)
        {
            _uiFactory = uiFactory;
            _storePathResolver = storePathResolver;
        }

        protected override StorePopupBehaviourStrategyType StrategyType => StorePopupBehaviourStrategyType.LoopedOverlayAnimation;

        protected override UiControl CreateOverlay(string asset)
        {
            // Built from the same asset name whose bundle the base downloaded during preload.
            return _uiFactory
                .Create<UiControl>(_storePathResolver.GetOverlayPath(asset), true);
        }

        protected override void PlayAnimation(UiControl overlayView)
        {
            // Looped animations doesn't require to do animation
        }
    }
}
