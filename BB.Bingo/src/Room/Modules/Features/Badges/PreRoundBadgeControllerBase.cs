/*
 * Keeps a badge view made by a subclass in the top rank panel while the user is in the pre-round
 * state. It removes the badge at any other state and when the controller stops. On start it
 * settles the badge once, then listens to user state changes and promo events. State changes
 * re-run the same settle step, while promo events only ask the subclass to refresh a badge that is
 * currently added. The view and its panel model are made once and reused on each later add.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Controllers;
using BB.Features.BingoGame;
using Core;

namespace BB.Bingo.Room.Modules.Features.Badges
{
    internal abstract class PreRoundBadgeControllerBase<TView> : ControllerBase where TView : class, IContentView
    {
        private readonly IBingoRoomLayoutView _layout;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBingoRoomPromosService _cityPromosService;
        private readonly ITopRankAddingItemStrategy _topRankAddingItemStrategy;

        private RankPanelItemModel _badgeModel;

        private bool _isBadgeAdded;
        /// <summary>
        /// Starts as InPreRound, so the first update in OnStart adds the badge before any state
        /// event arrives.
        /// </summary>
        private BingoUserState _userState = BingoUserState.InPreRound;

        protected abstract TopRankPanelPriority TopRankPanelPriority { get; }

        protected virtual bool IsBadgeEnabled { get; } = true;

        protected PreRoundBadgeControllerBase(IBingoRoomLayoutView layout,
            BingoEventAggregator bingoEventAggregator,
            IBingoRoomPromosService cityPromosService,
            ITopRankAddingItemStrategy topRankAddingItemStrategy)
        {
            _layout = layout;
            _bingoEventAggregator = bingoEventAggregator;
            _cityPromosService = cityPromosService;
            _topRankAddingItemStrategy = topRankAddingItemStrategy;
        }

        public sealed override bool HasFastInitialization => true;

        protected TView View { get; private set; }

        private bool IsBadgeCreated => View != null;

        protected sealed override void OnInitialize()
        {
        }

        /// <summary>
        /// The badge is settled before subscribing, so state and promo events are not handled until
        /// the first update finishes.
        /// </summary>
        protected sealed override async void OnStart()
        {
            await UpdateBadgeStateAsync();
            _bingoEventAggregator.Room.UserStateChanged
                .Subscribe(OnUserStateChanged);
            _cityPromosService.RoundActivePromosUpdated += OnRoundActivePromosUpdated;
            _cityPromosService.PromoActivated += OnPromoActivated;
            _cityPromosService.PromoEnded += OnPromoEnded;

            OnSubscribe();
        }

        protected sealed override void OnStop()
        {
            // Subclass handlers are removed first and the base handlers next. The badge is removed
            // last, so it does not stay in the layout after stop.
            OnUnsubscribe();

            _cityPromosService.PromoEnded -= OnPromoEnded;
            _cityPromosService.RoundActivePromosUpdated -= OnRoundActivePromosUpdated;
            _cityPromosService.PromoActivated -= OnPromoActivated;

            _bingoEventAggregator.Room.UserStateChanged
                .Unsubscribe(OnUserStateChanged);

            RemoveBadge();
        }

        protected override void OnDispose()
        {
            // Only a view not currently in the layout is disposed here. Once OnStop has removed
            // the badge the flag is false, so a view made earlier is disposed as well.
            if (!_isBadgeAdded)
            {
                View?.Dispose();
            }
        }
        
        private void OnPromoEnded(IPromo promo)
        {
            if (_isBadgeAdded)
            {
                UpdateBadgeView();
            }
        }
        
        private void OnRoundActivePromosUpdated()
        {
            if (_isBadgeAdded)
            {
                UpdateBadgeView();
            }
        }

        private void OnPromoActivated(IPromo promo)
        {
            if (_isBadgeAdded)
            {
                UpdateBadgeView();
            }
        }
        
        protected abstract void UpdateBadgeView();

        protected virtual void OnSubscribe()
        {
        }

        protected virtual void OnUnsubscribe()
        {
        }

        protected virtual void OnBadgeAdding()
        {
        }

        protected virtual void OnBadgeAdded()
        {
        }

        protected virtual void OnBadgeRemoving()
        {
        }

        protected abstract Task<OperationResult<TView>> CreateBadgeViewAsync();

        protected async Task UpdateBadgeStateAsync()
        {
            if (IsBadgeEnabled && _userState == BingoUserState.InPreRound)
            {
                // View is set only when creation succeeds, so a cancelled or failed creation is
                // tried again on the next update.
                if (!IsBadgeCreated)
                {
                    var getResult = await CreateBadgeModelAsync();
                    if (getResult.IsCancelled)
                    {
                        return;
                    }

                    _badgeModel = getResult.Result;
                }

                // IsBadgeEnabled is read again here, after the await.
                if (!_isBadgeAdded && IsBadgeEnabled)
                {
                    AddBadge();
                }
            }
            else
            {
                RemoveBadge();
            }
        }

        private async Task<OperationResult<RankPanelItemModel>> CreateBadgeModelAsync()
        {
            var result = await CreateBadgeViewAsync();

            if (result.IsCompleted)
            {
                // If IsControllerAlive is false once the view is ready, the new view is disposed
                // and an empty result is returned, leaving View null.
                if (IsControllerAlive)
                {
                    View = result.Result;

                    return new OperationResult<RankPanelItemModel>(new RankPanelItemModel(View, TopRankPanelPriority));
                }

                result.Result?.Dispose();
            }

            return new OperationResult<RankPanelItemModel>();
        }

        private async void OnUserStateChanged(BingoUserState userState)
        {
            // Leaving InPreRound removes the badge. Coming back re-adds the stored model without
            // making a new view.
            _userState = userState;
            await UpdateBadgeStateAsync();
        }

        private void AddBadge()
        {
            OnBadgeAdding();

            _topRankAddingItemStrategy.AddItemToLayout(_badgeModel);

            OnBadgeAdded();

            // The flag is set only after both hooks, so it is still false inside OnBadgeAdded.
            _isBadgeAdded = true;
        }

        private void RemoveBadge()
        {
            if (!_isBadgeAdded)
            {
                return;
            }

            OnBadgeRemoving();

            _topRankAddingItemStrategy.RemoveItemFromLayout(_badgeModel);
            // After the badge leaves the panel, the rank view is asked to show its top places
            // again.
            _layout.GetView<IRankView>().ShowRankTopPlacesAsync();

            _isBadgeAdded = false;
        }
    }
}
