/*
 * Plays the boost tab animations. On the balance table it plays expiry or enrollment, followed by
 * the title counter change. It also plays particles on a purchased tile before enrollment, the
 * freebie collect popup, and the video-ads reward popup. Initialize must run before any play
 * method, because all of them read _tabView or _framePulse. The balance and video-ads methods
 * share _isPlayingAnimation: a call made while one is running returns at once without animating,
 * and the flag clears when the using block disposes the lock. The freebie collect animation
 * neither checks nor sets the flag.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Store.Extensions.Freebies.CollectRewards.Builders;
using BB.Features.Store.Extensions.Freebies.CollectRewards.Commands;
using BB.Features.Store.Extensions.Freebies.CollectRewards.Views.Popups;
using BB.Features.Store.Extensions.Freebies.Tile.Views;
using BB.Features.Store.Extensions.VideoAds.Tile.Views;
using BB.Features.Store.Tabs.Boosts.Models;
using BB.Features.Store.Tiles.FeaturedSystem;
using BB.Features.VideoAds.CollectRewardAnimation.Commands;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Utils;

namespace BB.Features.Store.Tabs.Boosts.Views.Animations
{
    internal class BoostTabAnimator : IBoostTabAnimator
    {
        private readonly IShowFreebiesCollectRewardAnimationPopupCommand _showFreebiesPopupCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly Func<string, RewardModel, IFreebiesCollectRewardPopupBuilder> _freebiesPopupBuilderFactory;
        private readonly IShowVideoAdsCollectRewardPopupCommand _videoAdsCollectRewardPopupCommand;
        /// <summary>
        /// Set only by Initialize; BoostTabView's constructor calls it with itself.
        /// </summary>
        private IBoostTabView _tabView;
        private IFramePulse _framePulse;
        /// <summary>
        /// Guard flag raised by LockUpdateBalanceAnimation and lowered when the returned disposable
        /// is disposed.
        /// </summary>
        private bool _isPlayingAnimation;

        public BoostTabAnimator(IShowFreebiesCollectRewardAnimationPopupCommand showFreebiesPopupCommand,
            IOverlayFactory overlayFactory,
            Func<string, RewardModel, IFreebiesCollectRewardPopupBuilder> freebiesPopupBuilderFactory,
            IShowVideoAdsCollectRewardPopupCommand videoAdsCollectRewardPopupCommand)
        {
            _showFreebiesPopupCommand = showFreebiesPopupCommand;
            _overlayFactory = overlayFactory;
            _freebiesPopupBuilderFactory = freebiesPopupBuilderFactory;
            _videoAdsCollectRewardPopupCommand = videoAdsCollectRewardPopupCommand;
        }

        public void Initialize(IBoostTabView tabView, IFramePulse framePulse)
        {
            _tabView = tabView;
            _framePulse = framePulse;
        }

        public async Task PlayBoostExpireAnimationAsync(StoreBoostModel storeBoostModel, BoostsBalanceTableModel newBalanceItemsTableModel, int activeBoostsAmount, CancellationToken token)
        {
            // A call skipped here returns a completed task and leaves the balance table untouched.
            if (_isPlayingAnimation)
            {
                return;
            }

            // The using block releases the flag even if the awaited animation throws or is
            // cancelled, so later calls are not blocked forever.
            using (LockUpdateBalanceAnimation())
            {
                await PlayBoostBalanceExpireAnimationAsync(storeBoostModel, newBalanceItemsTableModel,
                    activeBoostsAmount,
                    token);
            }
        }

        public async Task PlayParticlesOnTileAndEnrollOnBalanceAnimationsAsync(StoreBoostModel storeBoostModel,
            BoostsBalanceTableModel newBalanceItemsTableModel, int activeBoostsAmount,
            IFeaturedSystemTileView featuredSystemTileView, ulong purchaseComponentId, IContentView particlesNode,
            CancellationToken token)
        {
            if (_isPlayingAnimation)
            {
                return;
            }

            using (LockUpdateBalanceAnimation())
            {
                await _tabView.BoostTileAnimator.PlayParticlesAsync(featuredSystemTileView, purchaseComponentId,
                    particlesNode, token);

                // Checking between steps keeps a cancelled token from starting the enroll
                // animation after the particles finish.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                await PlayBoostBalanceEnrollAnimationAsync(newBalanceItemsTableModel, activeBoostsAmount,
                    storeBoostModel, token);
            }
        }

        public async Task PlayEnrollOnBalanceAnimationsAsync(StoreBoostModel storeBoostModel,
            BoostsBalanceTableModel newBalanceItemsTableModel, int activeBoostsAmount, CancellationToken token)
        {
            if (_isPlayingAnimation)
            {
                return;
            }

            using (LockUpdateBalanceAnimation())
            {
                await PlayBoostBalanceEnrollAnimationAsync(newBalanceItemsTableModel, activeBoostsAmount,
                    storeBoostModel, token);
            }
        }

        /// <summary>
        /// Shows a spinner overlay while the popup is built. On token cancellation it disposes any
        /// finished build and stops. If the build itself was cancelled, it only hides the tile.
        /// Otherwise it sets the reward text, then hides the tile and runs the popup's
        /// show-then-hide sequence in parallel under an invisible overlay. The popup is disposed
        /// once both finish.
        /// </summary>
        public async Task PlayFreebieCollectAnimationAsync(string freebieSkin, IFreebieTileView freebieTileView, RewardModel rewardModel, IViewContext viewContext, CancellationToken token)
        {
            IOperationResult<IFreebiesCollectRewardAnimationPopup> popupResult;

            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithLightFadeOverlay))
            {
                // A fresh builder is made on each call from the skin name and reward, and the
                // spinner overlay is disposed as soon as building ends.
                popupResult = await _freebiesPopupBuilderFactory(freebieSkin, rewardModel).BuildAsync(token);
            }

            if (token.IsCancellationRequested)
            {
                // The result is disposed only if the build had completed, so a built popup is not
                // left undisposed.
                popupResult.DisposeIfCompleted();
                return;
            }

            if (popupResult.IsCancelled)
            {
                await _tabView.TabAnimator.HideTileAsync(freebieTileView, token);
                return;
            }
            
            var popup = popupResult.Result;
            popup.SetRewardAmountText(rewardModel.Options.Description);

            using (popup)
            using (_overlayFactory.Show(viewContext, OverlaySettings.InvisibleOverlay))
            {
                await Task.WhenAll(
                    _tabView.TabAnimator.HideTileAsync(freebieTileView, token),
                    _showFreebiesPopupCommand.ExecuteAsync(popup, () =>
                    {
                        // The show action is created now. The hide action is passed to LazyAction
                        // as a method group rather than invoked here, and the sequence runs on the
                        // popup content's own frame pulse.
                        return new Sequence(popup.GetShowRewardAction(),
                                new LazyAction(popup.GetHideRewardAction))
                            .StartActionAsync(popup.Content.GetFramePulse(), token);
                    }, viewContext, token)
                );
            }
        }
        
        public async Task PlayVideoAdsRewardingAnimationAsync(
            RewardModel reward,
            IViewContext viewContext,
            CancellationToken token)
        {
            if (_isPlayingAnimation)
            {
                return;
            }

            using (LockUpdateBalanceAnimation())
            using (var videoAdsRewardingViewContext = viewContext.CreateChild())
            {
                await _videoAdsCollectRewardPopupCommand.ExecuteAsync(
                    reward,
                    videoAdsRewardingViewContext,
                    token);
            }
        }

        /// <summary>
        /// Sets the flag immediately and returns a disposable that clears it, so callers must hold
        /// it in a using block for the whole animation.
        /// </summary>
        private IDisposable LockUpdateBalanceAnimation()
        {
            _isPlayingAnimation = true;

            return new DisposableSource(() => { _isPlayingAnimation = false; });
        }

        /// <summary>
        /// Plays the table's expire animation, then updates the title to activeBoostsAmount unless
        /// the token was cancelled in between.
        /// </summary>
        private async Task PlayBoostBalanceExpireAnimationAsync(StoreBoostModel storeBoostModel,
            BoostsBalanceTableModel newBalanceItemsTableModel, int activeBoostsAmount, CancellationToken token)
        {
            await _tabView.BoostsBalanceView.TableComponent.PlayExpireAnimationAsync(newBalanceItemsTableModel,
                storeBoostModel, token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            await PlayBoostBalanceChangeTitleAnimationAsync(activeBoostsAmount, token);
        }

        /// <summary>
        /// Same two-step order as expiry, but with the table's enroll animation for the boost being
        /// added.
        /// </summary>
        private async Task PlayBoostBalanceEnrollAnimationAsync(BoostsBalanceTableModel newBalanceItemsTableModel,
            int activeBoostsAmount, StoreBoostModel movingBoostModel, CancellationToken token)
        {
            await _tabView.BoostsBalanceView.TableComponent.PlayEnrollAnimationAsync(newBalanceItemsTableModel,
                movingBoostModel, token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            await PlayBoostBalanceChangeTitleAnimationAsync(activeBoostsAmount, token);
        }

        /// <summary>
        /// The title change actions run on the frame pulse supplied to Initialize.
        /// </summary>
        private Task PlayBoostBalanceChangeTitleAnimationAsync(int activeBoostsAmount, CancellationToken token)
        {
            return _tabView.BoostsBalanceView.TitleComponent.GetChangeTitleActions(activeBoostsAmount)
                .StartActionAsync(_framePulse, token)
                .WithFastCancellationSafe(token);
        }
    }
}
