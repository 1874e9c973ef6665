/*
 * Adds an animated overlay to the store popup on tabs that still have showings left. Initialize
 * loads per-tab show counts and the asset name from the model. PlayAnimations starts the tab
 * animation and then updates the overlay for the shown tab: it loads the overlay once, attaches or
 * detaches it, and counts down showings. DeInitialize disposes the overlay only when it is not
 * attached.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Store.Common;
using BB.Features.Store.Models;
using BB.Features.Store.MainPopup.Views;
using BB.Features.UiActions.Models;
using Core;

namespace BB.Features.Store.MainPopup.BehaviourStrategies
{
    internal class OverlayAnimationStorePopupBehaviourStrategy : IStorePopupBehaviourStrategy
    {
        /// <summary>
        /// A tab count of this value shows the overlay every time; it is never counted down,
        /// because the decrement only applies to positive counts.
        /// </summary>
        private const int EndlessDisplaying = -1;

        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IErrorHandler _errorHandler;
        private readonly IStorePathResolver _storePathResolver;
        private IStorePopupView _storeView;
        private CancellationToken _cancellationToken;
        /// <summary>
        /// Remaining showings per tab, copied from the model so the decrements do not touch the
        /// model's data.
        /// </summary>
        private Dictionary<StoreTab, int> _showingCountsPerTabs;
        private string _asset;
        private BB.Assets.UiControl _overlayView;
        /// <summary>
        /// Whether the overlay is currently a child of the store view's overlay container.
        /// </summary>
        private bool _isOverlayAdded;

        public OverlayAnimationStorePopupBehaviourStrategy(ICreateResourceCommand createResourceCommand, IErrorHandler errorHandler, IStorePathResolver storePathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _errorHandler = errorHandler;
            _storePathResolver = storePathResolver;
        }

        public bool IsEligible(StorePopupBehaviourStrategyType type)
        {
            return type == StorePopupBehaviourStrategyType.OverlayAnimation;
        }

        public void Initialize(StorePopupBehaviourStrategyModel storePopupBehaviourStrategyModel)
        {
            // The model must be the overlay-animation subtype, or the cast throws.
            var data = (OverlayAnimationStorePopupBehaviourStrategyModel) storePopupBehaviourStrategyModel;
            _showingCountsPerTabs = data.Data.ToDictionary(p => p.Key, p => p.Value);
            _asset = data.Asset;
        }

        public void DeInitialize()
        {
            _storeView = null;

            if (_overlayView != null && !_isOverlayAdded)
            {
                _overlayView.Dispose();
            }
        }

        public async void PlayAnimations(IStorePopupView popupView, UiActionModel actionModel, StoreTab tab, string storeContext, CancellationToken token)
        {
            _storeView = popupView;

            _cancellationToken = token;

            // Not awaited, so the tab animation runs alongside the overlay logic below.
            PlayTabAnimation(actionModel, storeContext, token);
            await TryShowAnimationAsync(tab);
        }

        private async void PlayTabAnimation(UiActionModel actionModel, string storeContext, CancellationToken token)
        {
           await _storeView.TabView.TabAnimator.PlayAnimationAsync(actionModel, storeContext, token);
        }

        private async Task TryShowAnimationAsync(StoreTab storeTab)
        {
            if (_cancellationToken.IsCancellationRequested)
            {
                return;
            }

            if (HasToBeShown(storeTab))
            {
                // The overlay is loaded once and kept across calls, so later tabs reuse the same
                // instance.
                if (_overlayView == null)
                {
                    OperationResult<BB.Assets.UiControl> operationResult = await _createResourceCommand.ExecuteAsync<BB.Assets.UiControl>(_storePathResolver.GetOverlayPath(_asset), DownloadSettings.Default, _cancellationToken);

                    if (operationResult.IsCancelled)
                    {
                        // A cancelled load without cancellation of the token is treated as a
                        // failure and reported with the asset name.
                        if (_cancellationToken.IsCancellationRequested == false)
                        {
                            _errorHandler.Handle(new ReportableError(100714, "Cannot create resource " + _asset));
                        }

                        return;
                    }

                    // Cancelled after a successful load, the new resource is disposed and never
                    // attached.
                    if (_cancellationToken.IsCancellationRequested)
                    {
                        operationResult.Result.Dispose();
                        return;
                    }

                    _overlayView = operationResult.Result;
                }

                if (_isOverlayAdded == false)
                {
                    _storeView.OverlayComponent.Container.AddChild(_overlayView);
                    _isOverlayAdded = true;
                }

                // Safe to index here, because the tab must be in the dictionary for this branch to
                // run. For example, a count of 2 shows twice (2 to 1, then 1 to 0), and on the
                // third call the overlay is removed.
                if (_showingCountsPerTabs[storeTab] > 0)
                {
                    _showingCountsPerTabs[storeTab]--;
                }
            }
            else if (_isOverlayAdded)
            {
                _storeView.OverlayComponent.Container.RemoveChild((IContentView) _overlayView);
                _isOverlayAdded = false;
            }
        }

        private bool HasToBeShown(StoreTab tab)
        {
            // The && binds tighter than the ||, so this reads as (found and positive) or endless.
            // A missing tab leaves countLeft at 0 and returns false.
            return _showingCountsPerTabs.TryGetValue(tab, out int countLeft) && countLeft > 0 || countLeft == EndlessDisplaying;
        }
    }
}
