/*
 * Drives a buy-card badge whose item counts follow the selected purchase-bundle mode and any
 * matching round promo. OnInitialize registers a priority item under a fixed key. OnStart
 * subscribes to priority, mode-switch, card-buying and promo events and then builds the badge
 * view; OnStop undoes the subscriptions and removes the badge, and OnDispose unregisters the
 * priority item. The badge view and the promo countdown are shared state: a non-null view means
 * the badge is on the canvas, a non-null countdown means one is running, and handlers check these
 * before using them. The view is made active only when the current mode has items and its priority
 * item is top priority.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Controllers;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne.IO;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator
{
    internal abstract class BuyCardIndicatorControllerBase : ControllerBase
    {
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly IBingoRoomPromosService _cityPromosService;
        private IBuyCardIndicatorBadgeHolderView _badgeView;
        /// <summary>
        /// Index into the module's mode list whose items the badge currently shows; during a mode
        /// switch it still holds the previous mode when the switch animation is started.
        /// </summary>
        private int _modeIndex;
        /// <summary>
        /// Countdown to the end of the longest matching promo; non-null only between
        /// StartPromoTimer and StopPromoTimer.
        /// </summary>
        private Countdown _promoTimer;
        /// <summary>
        /// Entry in the room priority service that decides, together with other registered items,
        /// whether this badge may be shown.
        /// </summary>
        private ObservablePriorityItem<BuyCardIndicatorBadgePriority> _priorityItem;

        protected BuyCardIndicatorControllerBase(IBffModuleInfoProvider bffModuleInfoProvider, BingoEventAggregator bingoEventAggregator, IBingoRoomPromosService cityPromosService, IBingoRoomPriorityService bingoRoomPriorityService)
        {
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bingoEventAggregator = bingoEventAggregator;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _cityPromosService = cityPromosService;
        }


        /// <summary>
        /// Promo types that count for this badge, used both to pick the countdown promo and to
        /// decide whether items get the promo presentation.
        /// </summary>
        protected abstract IReadOnlyList<PromoType> PromoTypes { get; }

        protected abstract BuyCardIndicatorBadgePriority Priority { get; }

        public override bool HasFastInitialization => true;

        private bool IsBadgeActive => _badgeView != null;
        private bool IsPromoActive => _promoTimer != null;

        /// <summary>
        /// Items for all modes; TryGetAvaliableItemsForMode narrows them to one mode by ModeId.
        /// </summary>
        protected abstract IReadOnlyCollection<RoundItemsModel> GetAvailableItems();

        /// <summary>
        /// Callers check only IsCancelled before using the result's view.
        /// </summary>
        protected abstract Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateViewAsync(CancellationToken token);

        protected override void OnInitialize()
        {
            // Availability is set here from the module's current mode, before any badge view
            // exists.
            _priorityItem = _bingoRoomPriorityService.RegisterItemFor(BadgeNameForPriority, Priority, true);
            _priorityItem.IsAvailable = TryGetAvaliableItemsForMode(_bffModuleInfoProvider.GetCurrentModeIndex(), out _);
        }

        protected override async void OnStart()
        {
            // Subscriptions come before the view is created, so events raised during
            // CreateViewAsync reach handlers that return early while no badge exists.
            _bingoRoomPriorityService.SubscribeToPriorityChange(BadgeNameForPriority, OnBadgePriorityChanged);
            _bingoEventAggregator.Room.PurchaseBundlesModeSwitched.Subscribe(OnPurchaseBundlesModeSwitched);
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            _cityPromosService.RoundActivePromosUpdated += OnRoundActivePromosUpdated;

            // The bool result is not used; IsBadgeActive tells whether a view was attached.
            await TryShowBadgeAsync();
            if (IsBadgeActive)
            {
                await UpdateBadgeDataAsync();
            }
        }

        /// <summary>
        /// Shared key for registering, subscribing to and unsubscribing from priority changes.
        /// </summary>
        private const string BadgeNameForPriority = "BuyCardIndicator";

        protected override void OnStop()
        {
            _bingoRoomPriorityService.UnsubscribeFromPriorityChange(BadgeNameForPriority, OnBadgePriorityChanged);
            _bingoEventAggregator.Room.PurchaseBundlesModeSwitched.Unsubscribe(OnPurchaseBundlesModeSwitched);
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
            _cityPromosService.RoundActivePromosUpdated -= OnRoundActivePromosUpdated;

            if (IsBadgeActive)
            {
                HideBadge();
            }
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem(_priorityItem);
        }

        /// <summary>
        /// A promo change can alter both item presentation and the countdown, so the whole badge
        /// data is rebuilt.
        /// </summary>
        private async void OnRoundActivePromosUpdated()
        {
            if (IsBadgeActive)
            {
                await UpdateBadgeDataAsync();
            }
        }

        private void OnPurchaseBundlesModeSwitched(int newModeIndex)
        {
            if (!IsBadgeActive)
            {
                return;
            }

            var itemsAvaliable = TryGetAvaliableItemsForMode(newModeIndex, out var availableItemsModels);
            if (itemsAvaliable)
            {
                UpdateItemsValuesAtBadge(newModeIndex, availableItemsModels);
                // The animation is not awaited and starts from the old _modeIndex, which is why
                // the field is assigned only afterwards; switching from 0 to 2 animates from 0 to
                // 2.
                _badgeView.ShowUpdateModeAnimationAsync(_modeIndex, newModeIndex, StopToken).AvoidUnobserved();
            }

            // When the new mode has no items, values and animation are skipped and the badge is
            // hidden, but the mode index still moves.
            _modeIndex = newModeIndex;
            SetBadgeVisibility(itemsAvaliable);
        }

        private async Task UpdateBadgeDataAsync()
        {
            // Mode with items: refresh values, show if top priority, then await the mode's default
            // state before restarting the countdown.
            if (TryGetAvaliableItemsForMode(_modeIndex, out var availableItemsModels))
            {
                UpdateItemsValuesAtBadge(_modeIndex, availableItemsModels);
                SetBadgeVisibility(true);
                await _badgeView.SetModeAsync(_modeIndex, StopToken);

                // The controller may have stopped, or the badge may have been hidden, while the
                // state animation was awaited, so the promo timer is not started.
                if (!IsControllerAlive || !IsBadgeActive)
                {
                    return;
                }

                // Any earlier countdown is stopped before a new one starts, so only one runs.
                if (_cityPromosService.TryGetLongestRoundPromo(out var promo, p => PromoTypes.Contains(p.Type)))
                {
                    if (IsPromoActive)
                    {
                        StopPromoTimer();
                    }

                    StartPromoTimer(promo);
                }
            }
            else
            {
                // No items for the mode: the view is hidden and the priority item marked
                // unavailable, but the view stays attached.
                SetBadgeVisibility(false);
            }
        }

        /// <summary>
        /// Availability is written to the priority item first; the view is active only if items
        /// exist and the service ranks this item top, so with no items it stays hidden whatever the
        /// priority.
        /// </summary>
        private void SetBadgeVisibility(bool itemsAvaliable)
        {
            _priorityItem.IsAvailable = itemsAvaliable;
            _badgeView.IsActive = itemsAvaliable && _bingoRoomPriorityService.IsTopPriority(_priorityItem);
        }

        /// <summary>
        /// Priorities changed, so visibility is re-evaluated for the current mode without
        /// refreshing the values.
        /// </summary>
        private void OnBadgePriorityChanged()
        {
            if (IsBadgeActive)
            {
                var itemsAvaliable = TryGetAvaliableItemsForMode(_modeIndex, out _);
                SetBadgeVisibility(itemsAvaliable);
            }
        }

        /// <summary>
        /// When the countdown stops, the timer is cleared and the values are redrawn, choosing
        /// normal or promo presentation again from the promos active at that moment.
        /// </summary>
        private void OnPromoTimerStoped(TimeSpan timeLeft)
        {
            StopPromoTimer();
            if (TryGetAvaliableItemsForMode(_modeIndex, out var availableItemsModels))
            {
                UpdateItemsValuesAtBadge(_modeIndex, availableItemsModels);
            }
        }

        /// <summary>
        /// After cards are bought the badge is removed for the rest of this start; only OnStart
        /// creates a new view.
        /// </summary>
        private void OnCardsBuying(int cardsCount)
        {
            if (IsBadgeActive)
            {
                HideBadge();
            }
        }

        private async Task<bool> TryShowBadgeAsync()
        {
            // The mode is read before the await, so the badge starts in the mode that was current
            // when creation began.
            _modeIndex = _bffModuleInfoProvider.GetCurrentModeIndex();
            var buyIndicatorViewResult = await CreateViewAsync(StopToken);

            if (buyIndicatorViewResult.IsCancelled)
            {
                return false;
            }

            _badgeView = buyIndicatorViewResult.Result;
            // The view is attached hidden; SetBadgeVisibility decides later whether it shows.
            _badgeView.IsActive = false;
            Canvas.AddChild(_badgeView);
            return true;
        }

        private void HideBadge()
        {
            // The countdown is stopped first, since it is built on the view's frame pulse and its
            // handler writes to the badge.
            if (IsPromoActive)
            {
                StopPromoTimer();
            }

            Canvas.RemoveChild(_badgeView);
            _priorityItem.IsAvailable = false;
            // Clearing the field makes IsBadgeActive false, turning later handlers into no-ops.
            _badgeView = null;
        }

        /// <summary>
        /// Maps the mode index to its ModeId through the module model and keeps only items with
        /// that id; if mode 1 has ModeId 7, only items with ModeId 7 are returned, and none gives
        /// false with an empty array.
        /// </summary>
        private bool TryGetAvaliableItemsForMode(int modeIndex, out IReadOnlyList<RoundItemsModel> bundlesInfos)
        {
            var items = GetAvailableItems();
            var modId = _bffModuleInfoProvider.Model.Modes[modeIndex].ModeId;
            bundlesInfos = items.Where(m => m.ModeId == modId).ToArray();
            return bundlesInfos.Count > 0;
        }

        private void UpdateItemsValuesAtBadge(int modeIndex, IReadOnlyList<RoundItemsModel> availableItemsModels)
        {
            if (!IsBadgeActive)
            {
                return;
            }

            // Promo presentation needs both an active promo of one of PromoTypes and an old amount
            // on the item; otherwise the normal one is used. The item's position i selects the
            // holder's i-th badge.
            var isPromoActive = _cityPromosService.IsAnyPromoActive(PromoTypes.ToArray(PromoTypes.Count));
            for (var i = 0; i < availableItemsModels.Count; i++)
            {
                var itemModel = availableItemsModels[i];
                if (isPromoActive && itemModel.ItemsAmountOld.HasValue)
                {
                    _badgeView.SetPromoItem(itemModel, i, modeIndex);
                }
                else
                {
                    _badgeView.SetItem(itemModel, i, modeIndex);
                }
            }
        }

        private void StartPromoTimer(IPromo promo)
        {
            // The countdown is driven by the badge content's frame pulse and runs to the promo's
            // end time.
            _promoTimer = new Countdown(_badgeView.Content.GetFramePulse(), 1000, 0);

            _promoTimer.Start(promo.EndTime);
            _promoTimer.Stopped += OnPromoTimerStoped;
        }

        private void StopPromoTimer()
        {
            // The handler is detached before Stop, so any Stopped raised by stopping does not
            // reach OnPromoTimerStoped.
            _promoTimer.Stopped -= OnPromoTimerStoped;
            _promoTimer.Stop();
            _promoTimer = null;
        }
    }
}
