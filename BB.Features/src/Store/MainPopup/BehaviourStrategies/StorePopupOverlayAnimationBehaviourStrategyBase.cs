/*
 * Shared logic for store popup strategies that lay an overlay over the popup for a limited number
 * of showings per tab. Initialize must run first, copying the per-tab counts and the asset name
 * from the model. PreloadResourceAsync then downloads the asset's bundle, and only after a
 * successful download does PlayAnimations show the overlay. Subclasses pick the strategy type,
 * build the overlay and decide how it animates. The overlay is created once and reused, and it is
 * attached to or detached from the popup as the current tab requires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Features.Store.Common;
using BB.Features.Store.Models;
using BB.Features.Store.MainPopup.Views;
using BB.Features.UiActions.Models;
using BB.MonosyneExt;
using XLog;

namespace BB.Features.Store.MainPopup.BehaviourStrategies
{
    internal abstract class StorePopupOverlayAnimationBehaviourStrategyBase<T> : IStorePopupBehaviourStrategy where T : class, IContentView
    {
        /// <summary>
        /// A per-tab count of -1 shows the overlay every time that tab is opened and is never
        /// decremented.
        /// </summary>
        private const int EndlessDisplaying = -1;

        private readonly IErrorHandler _errorHandler;
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly IStorePathResolver _storePathResolver;

        /// <summary>
        /// A private copy, so the decrements in TryShowAnimation leave the model's data untouched.
        /// </summary>
        private Dictionary<StoreTab, int> _showingCountsPerTabs;
        private string _asset;
        private T _overlayView;
        /// <summary>
        /// Tracks whether _overlayView is currently a child of the popup's overlay container, so it
        /// is added or removed only when that changes.
        /// </summary>
        private bool _isOverlayAdded;
        /// <summary>
        /// False until a preload succeeds, which keeps PlayAnimations from building an overlay
        /// whose bundle is not available.
        /// </summary>
        private bool _downloadResult;

        protected abstract StorePopupBehaviourStrategyType StrategyType { get; }

        protected StorePopupOverlayAnimationBehaviourStrategyBase(IErrorHandler errorHandler, IDownloadRemoteResourceCommand downloadRemoteResourceCommand, IStorePathResolver storePathResolver)
        {
            _errorHandler = errorHandler;
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _storePathResolver = storePathResolver;
        }

        public bool IsEligible(StorePopupBehaviourStrategyType type)
        {
            return StrategyType == type;
        }

        public void Initialize(StorePopupBehaviourStrategyModel storePopupBehaviourStrategyModel)
        {
            // A model of any other type makes this cast throw InvalidCastException.
            var overlayStrategyModel = (OverlayAnimationStorePopupBehaviourStrategyModel) storePopupBehaviourStrategyModel;
            _showingCountsPerTabs = overlayStrategyModel
                .Data
                .ToDictionary(p => p.Key, p => p.Value);
            _asset = overlayStrategyModel.Asset;
        }

        public void DeInitialize()
        {
            // An overlay still attached to the popup is not disposed here; only one that was
            // created but never attached, or was later detached, is.
            if (_overlayView != null && !_isOverlayAdded)
            {
                _overlayView.Dispose();
            }
        }

        public void PlayAnimations(IStorePopupView popupView, UiActionModel actionModel, StoreTab tab, string storeContext, CancellationToken token)
        {
            // Execute PlayTabAnimation() as it's an async void function
            PlayTabAnimation(popupView, actionModel, storeContext, token);

            // The tab animation still plays when the download failed; only the overlay is skipped.
            if (!_downloadResult)
            {
                return;
            }

            TryShowAnimation(tab, popupView);
        }

        public async Task PreloadResourceAsync(CancellationToken token)
        {
            _downloadResult = await _downloadRemoteResourceCommand.DownloadAsync(_storePathResolver.GetOverlayPathBundleId(_asset), DownloadSettings.WithHighPriority, token);
            // On cancellation no error is reported, but the download result is still stored.
            if (token.IsCancellationRequested)
            {
                return;
            }

            if (!_downloadResult)
            {
                _errorHandler.Handle(new ReportableError(100714, $"Cannot download resource {_asset} for strategy type {StrategyType}"));
            }
        }

        protected abstract T CreateOverlay(string asset);

        protected abstract void PlayAnimation(T overlayView);

        private static async void PlayTabAnimation(IStorePopupView popupView, UiActionModel actionModel, string storeContext, CancellationToken token)
        {
            await popupView.TabView.TabAnimator.PlayAnimationAsync(actionModel, storeContext, token);
        }

        private void TryShowAnimation(StoreTab storeTab, IStorePopupView popupView)
        {
            // Example: with Coins set to 2, the first two Coins showings display the overlay and
            // drop the count to 1 and then 0; the third removes the overlay if it is attached.
            if (HasToBeShown(storeTab))
            {
                if (_overlayView == null)
                {
                    _overlayView = CreateOverlay(_asset);
                }

                if (!_isOverlayAdded)
                {
                    popupView.OverlayComponent.Container.AddChild(_overlayView);
                    _isOverlayAdded = true;
                }

                PlayAnimation(_overlayView);

                // HasToBeShown returns true only for a tab present in the map, so this index
                // cannot miss.
                if (_showingCountsPerTabs[storeTab] > 0)
                {
                    // Decrease counter of showing only if it's not endless showing
                    _showingCountsPerTabs[storeTab]--;
                }
            }
            else if (_isOverlayAdded)
            {
                popupView.OverlayComponent.Container.RemoveChild(_overlayView);
                _isOverlayAdded = false;
            }
        }

        private bool HasToBeShown(StoreTab tab)
        {
            // For a missing tab showingCount is 0, so the -1 check matches only a stored -1; any
            // other negative count hides the overlay.
            return (_showingCountsPerTabs.TryGetValue(tab, out var showingCount) && showingCount > 0) || showingCount == EndlessDisplaying;
        }
    }
}
