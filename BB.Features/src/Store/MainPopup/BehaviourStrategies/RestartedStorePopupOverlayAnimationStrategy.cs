/*
 * Overlay strategy for the RestartableOverlayAnimation type. It builds the overlay as an
 * IRestartableOverlayAnimationView and restarts that view's animation each time the shared base
 * decides the overlay should be shown.
 */
using BB.Assets;
using BB.Features.ErrorHandling;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Store.Common;
using BB.Features.Store.MainPopup.BehaviourStrategies.Views;

namespace BB.Features.Store.MainPopup.BehaviourStrategies
{
    internal class RestartedStorePopupOverlayAnimationStrategy : StorePopupOverlayAnimationBehaviourStrategyBase<IRestartableOverlayAnimationView>
    {
        private readonly IUiFactory _uiFactory;
        /// <summary>
        /// Kept here as well because the base class keeps its own copy private.
        /// </summary>
        private readonly IStorePathResolver _storePathResolver;

        public RestartedStorePopupOverlayAnimationStrategy(IUiFactory uiFactory, IErrorHandler errorHandler, IDownloadRemoteResourceCommand downloadRemoteResourceCommand, IStorePathResolver storePathResolver)
            : base(errorHandler, downloadRemoteResourceCommand, storePathResolver)
        {
            _uiFactory = uiFactory;
            _storePathResolver = storePathResolver;
        }

        protected override StorePopupBehaviourStrategyType StrategyType => StorePopupBehaviourStrategyType.RestartableOverlayAnimation;

        protected override IRestartableOverlayAnimationView CreateOverlay(string asset)
        {
            return _uiFactory
                .Create<IRestartableOverlayAnimationView>(_storePathResolver.GetOverlayPath(asset), true);
        }

        protected override void PlayAnimation(IRestartableOverlayAnimationView overlayView)
        {
            // Stop runs first on every showing, so the view passes through its "stop" state before
            // "play" even if it was last left playing.
            overlayView.Stop();
            overlayView.Play();
        }
    }
}
