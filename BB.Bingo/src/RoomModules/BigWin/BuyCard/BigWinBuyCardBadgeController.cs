/*
 * Adds big-win badge overlays to the purchase bundle cards in the room's bundle rack and keeps
 * them in step with the selected mode. On start it waits for the bundle views, creates one overlay
 * per bundle through the views factory, keys it by bundle index, and shows a badge where the
 * current mode enables one. Only after that does it subscribe to later bundle readiness and to
 * mode switches. A mode switch hides every overlay and then re-animates the enabled badges as an
 * upgrade or a downgrade. Stopping unsubscribes and detaches the overlays.
 */
using BB;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using BB.Bingo.RoomModules.BigWin.BuyCard.Views;
using BB.Bingo.RoomModules.BigWin.Common;
using BB.Controllers;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne.Components;
using Monosyne.Events;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.BigWin.BuyCard
{
    internal class BigWinBuyCardBadgeController : ControllerBase
    {
        private readonly IBigWinViewsFactory _bigWinViewsFactory;
        private readonly IBigWinPathResolver _bigWinPathResolver;
        private readonly IBigWinInfoProvider _bigWinInfoProvider;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        /// <summary>
        /// Overlays keyed by the bundle's position in the rack; entries stay even when their badge
        /// is disabled, so a later mode switch can show them.
        /// </summary>
        private readonly Dictionary<int, IBigWinCardOverlayView> _cardOverlayViews;
        private readonly IBigWinSoundPlayer _soundPlayer;

        public BigWinBuyCardBadgeController(
            IBigWinViewsFactory bigWinViewsFactory,
            IBigWinPathResolver bigWinPathResolver,
            IBigWinInfoProvider bigWinInfoProvider,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IBingoRoomLayoutView bingoRoomLayoutView,
            IBigWinSoundPlayer soundPlayer)
        {
            _bigWinViewsFactory = bigWinViewsFactory;
            _bigWinPathResolver = bigWinPathResolver;
            _bigWinInfoProvider = bigWinInfoProvider;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _cardOverlayViews = new Dictionary<int, IBigWinCardOverlayView>();
            _soundPlayer = soundPlayer;
        }

        public override Boolean HasFastInitialization { get => true; }

        protected override void OnInitialize() { }

        protected override async void OnStart()
        {
            var bundleViews = await GetBundlesAsync();
            // The controller can be stopped while awaiting; returning here keeps handlers from
            // being attached after OnStop has already run, where nothing would remove them.
            if (IsControllerDead) return;
            await ActivateCardOverlaysAsync(bundleViews);
            if (IsControllerDead) return;
            // Bundles that become ready after the initial batch get their overlays through this
            // handler.
            _bingoRoomLayoutView.GetPurchaseBundlesView().SelectBundleRackView.BundleReady += OnBundleReady;
            _bffModuleInfoProvider.ModeSwitched += OnModeSwitched;
        }

        protected override void OnStop()
        {
            _bingoRoomLayoutView.GetPurchaseBundlesView().SelectBundleRackView.BundleReady -= OnBundleReady;
            _bffModuleInfoProvider.ModeSwitched -= OnModeSwitched;
            DeactivateCardOverlays();
        }

        protected override void OnDispose() { }

        private void OnModeSwitched(Int32 from, Int32 to)
        {
            // The star sound from the previous badges is stopped before they are hidden, so it
            // does not play over the new animation.
            _soundPlayer.StopSound("sound_badge_stars");
            _cardOverlayViews.Values.ForEach(x => x.Hide());
            // Mode ids are compared by value: switching from 1 to 2 plays the upgrade animation,
            // and switching from 2 to 1 plays the downgrade one.
            AnimateBadges(to > from);
        }

        private async void OnBundleReady(IBundleView bundleView, Int32 bundleIndex)
        {
            await ActivateCardOverlayAsync(bundleView, bundleIndex);
        }

        private async Task<IReadOnlyList<IBundleView>> GetBundlesAsync()
        {
            var selectBundleView = _bingoRoomLayoutView.GetPurchaseBundlesView().SelectBundleRackView;
            // A null list means the rack has not built its bundles yet, so this waits for
            // AllBundlesReady, or for the stop token.
            if (selectBundleView.BundleViews == null)
            {
                await TaskUtils.FromEventSafe(
                    a => selectBundleView.AllBundlesReady += a,
                    a => selectBundleView.AllBundlesReady -= a,
                    StopToken);
            }
            return selectBundleView.BundleViews;
        }

        private void AnimateBadges(Boolean isUpgrade)
        {
            var badgeInfos = _bigWinInfoProvider.GetEnabledBadgesInfos(_bffModuleInfoProvider.SelectedMode.ModeId);
            foreach (var badgeInfo in badgeInfos)
            {
                // Expects an overlay to already exist for every enabled badge index; an index with
                // none throws KeyNotFoundException.
                var cardOverlayView = _cardOverlayViews[badgeInfo.Index];
                cardOverlayView.BadgePath = _bigWinPathResolver.ResolveBuyCardBadgePath(badgeInfo.Type);
                if (isUpgrade)
                    cardOverlayView.ShowUpgraded();
                else
                    cardOverlayView.ShowDowngraded();
            }
        }

        private async Task ActivateCardOverlayAsync(IBundleView bundleView, Int32 bundleIndex)
        {
            var result = await _bigWinViewsFactory.CreateCardOverlayViewAsync(StopToken);
            // A cancelled creation means the controller stopped, so no overlay is attached.
            if (result.IsCancelled) return;
            var cardOverlayView = result.Result;
            // Each time the overlay content raises this event, the star sound plays.
            cardOverlayView.Content.AddEventHandler("show_badge_stars", e => _soundPlayer.PlaySound(
                "sound_badge_stars"));
            // Replaces any overlay stored earlier under the same index.
            _cardOverlayViews[bundleIndex] = cardOverlayView;
            bundleView.CardOverlayHolder.AddChild(cardOverlayView);
            var badgeInfo = _bigWinInfoProvider.GetBadgeInfo(_bffModuleInfoProvider.SelectedMode.ModeId, bundleIndex);
            // A disabled badge still gets its overlay attached but not shown.
            if (badgeInfo.Enabled)
            {
                cardOverlayView.BadgePath = _bigWinPathResolver.ResolveBuyCardBadgePath(badgeInfo.Type);
                cardOverlayView.Show();
            }
        }

        private async Task ActivateCardOverlaysAsync(IReadOnlyList<IBundleView> bundleViews)
        {
            foreach (var bundleView in bundleViews)
            {
                // The bundle's position in the list becomes the overlay key and the index used for
                // badge lookup.
                var bundleIndex = bundleViews.IndexOf(bundleView);
                await ActivateCardOverlayAsync(bundleView, bundleIndex);
                if (IsControllerDead) return;
            }
        }

        private void DeactivateCardOverlays()
        {
            foreach (var cardOverlayView in _cardOverlayViews.Values)
            {
                // Detaches each overlay from its bundle holder using the Hide removal mode.
                cardOverlayView.RemoveFromParent(ComponentRemoveMode.Hide);
            }
        }
    }
}
