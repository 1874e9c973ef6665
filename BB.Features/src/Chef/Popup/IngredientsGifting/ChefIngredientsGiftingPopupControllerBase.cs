/*
 * Base controller for a popup that lists friends for one chef ingredient, lets the player select
 * up to a limit and hands the selection to a subclass's send action. Initialization builds the
 * gift center view, the subclass's friends view, a selection behavior and a paged friends model.
 * Starting wires search text (through a blocker and a throttler), filter, send and paging events
 * into loaders. Every load runs through WrapToLoading: it first asks the service for the full list
 * of matching friend ids, kept in _friendsIds, then fetches friend details one page at a time. The
 * controller completes once the task of the shown popup finishes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Infrastructure;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Models;
using BB.Features.GiftCenter.Views;
using BB.Features.Chef.Infrastructure.Communication;
using BB.MonosyneExt.Utils;
using BB.Utils;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Events;
using Core;
using Monosyne;

namespace BB.Features.Chef.Popup.IngredientsGifting {
    internal abstract class ChefIngredientsGiftingPopupControllerBase : ControllerWithResultBase<Unit> {
        /// <summary>
        /// Interval in milliseconds handed to the search throttler, which is driven by the friends
        /// view's frame pulse.
        /// </summary>
        private const int SearchThrottleIntervalMs = 1000;
        private readonly IChefIngredientsGiftingViewFactory _ingredientsGiftingViewFactory;
        private readonly ChefSettings _chefSettings;
        private readonly global::BB.Utils.SearchBlocker _searchBlocker;
        private readonly IChefIngredientsGiftingService _ingredientsGiftingService;
        /// <summary>
        /// Every friend id matching the current search and filter, in display order. Paging reads
        /// slices of it, and its length is the total given to the view and the cap for the selected
        /// count text. It stays null until the first id request succeeds.
        /// </summary>
        private string[] _friendsIds;
        private global::BB.Utils.SearchThrottler _searchThrottler;

        protected readonly Parameters GiftingParameters;
        protected IGiftCenterView GiftCenterView;
        protected IFriendsView FriendsView;
        protected FriendsForGiftingIngredientViewModel FriendsModel;
        protected GiftCenter.FriendsSelectionBehavior FriendsSelectionBehavior;
        /// <summary>
        /// Text shown in the list area when a load leaves the model with no friends.
        /// </summary>
        protected abstract string NoFriendsMessage { get; }

        /// <summary>
        /// Called during initialization; the returned view is placed on the gift center's friends
        /// canvas.
        /// </summary>
        protected abstract IFriendsView CreateFriendsView();

        /// <summary>
        /// Fetches display models for one page of ids. The base awaits it inside a child view
        /// context and treats a cancelled result as cancelling the popup.
        /// </summary>
        protected abstract Task<IOperationResult<FriendViewModel[]>> GetFriendsForGiftingIngredientAsync(string[] friendsIds,
            IViewContext childViewContext);

        /// <summary>
        /// Raised by the friends view's Send event; the subclass reads the selection from
        /// FriendsModel.
        /// </summary>
        protected abstract void OnSend();

        protected ChefIngredientsGiftingPopupControllerBase(Parameters giftingParameters,
                                                            IChefIngredientsGiftingViewFactory ingredientsGiftingViewFactory,
                                                            ChefSettings chefSettings,
                                                            IChefIngredientsGiftingService ingredientsGiftingService) {
            GiftingParameters = giftingParameters;
            _ingredientsGiftingViewFactory = ingredientsGiftingViewFactory;
            _chefSettings = chefSettings;
            _ingredientsGiftingService = ingredientsGiftingService;
            _searchBlocker = new global::BB.Utils.SearchBlocker();
        }

        /// <summary>
        /// Order matters here: the friends view must exist before it is added to the canvas and
        /// before its FriendsPerRow and frame pulse are read for the model and the throttler.
        /// </summary>
        protected override void OnInitialize() {
            GiftCenterView = _ingredientsGiftingViewFactory.CreateGiftingIngredientGiftCenterView();
            FriendsView = CreateFriendsView();
            GiftCenterView.FriendsCanvas.AddChild(FriendsView);
            FriendsSelectionBehavior = new GiftCenter.FriendsSelectionBehavior(GiftingParameters.MaxSelectedFriends);
            FriendsModel = new FriendsForGiftingIngredientViewModel(FriendsView.FriendsPerRow);
            _searchThrottler = new global::BB.Utils.SearchThrottler(SearchThrottleIntervalMs,
                FriendsView.Content.GetFramePulse());
        }

        /// <summary>
        /// Search text flows from the view to the blocker, then the throttler, then
        /// OnSearchChanged. The first load starts without being awaited and hides the list while it
        /// runs. The method then waits on the show task, so Complete is reached only after that
        /// task finishes.
        /// </summary>
        protected override async void OnStart() {
            FriendsView.Send += OnSend;
            FriendsView.SearchChanged += _searchBlocker.InputChanged;
            _searchBlocker.Search += _searchThrottler.InputChanged;
            _searchThrottler.Search += OnSearchChanged;
            FriendsView.FilterTypeChanged += OnFilterChanged;
            var showingBehavior = new ChefGiftCenterShowingBehavior(GiftCenterView);
            var task = ViewContext.ShowAsync(GiftCenterView, StopToken, showingBehavior);
            WrapToLoading(UpdateFriendsAsync, true);
            await task;
            Complete(Unit.Nothing);
        }

        /// <summary>
        /// Detaches the handlers attached in OnStart, plus the paging handler that each load
        /// reattaches.
        /// </summary>
        protected override void OnStop() {
            FriendsView.Send -= OnSend;
            FriendsView.FilterTypeChanged -= OnFilterChanged;
            FriendsModel.NextFriendsRequired -= OnNextFriendsRequired;
            FriendsView.SearchChanged -= _searchBlocker.InputChanged;
            _searchBlocker.Search -= _searchThrottler.InputChanged;
            _searchThrottler.Search -= OnSearchChanged;
        }

        protected override void OnDispose() {
            GiftCenterView.Dispose();
        }

        /// <summary>
        /// A filter change reloads from scratch, which clears the selection, but it keeps existing
        /// items visible while loading.
        /// </summary>
        protected virtual void OnFilterChanged(GiftCenterFriendsFilter filter) {
            WrapToLoading(UpdateFriendsAsync, false);
        }

        protected override bool HandleEvent(IEvent e) {
            // Maintenance or closure of the chef feature closes the popup and marks the event as
            // handled; all other events go to the base handler.
            if (e is ChefUnderMaintenanceEvent || e is ChefIsClosedEvent) {
                GiftCenterView.DoClose(Unit.Nothing);
                return true;
            }
            return base.HandleEvent(e);
        }

        /// <summary>
        /// Asks the service for all matching ids using the view's current search string and filter,
        /// inside a child view context bound to StopToken.
        /// </summary>
        private Task<IOperationResult<string[]>> GetFriendsIdsForGiftingIngredientAsync() {
            return ViewContext.ExecuteInChildAsync(childViewContext => {
                return _ingredientsGiftingService.GetFriendsIdsAsync(this,
                                                                     GiftingParameters.ChefId,
                                                                     GiftingParameters.IngredientId,
                                                                     FriendsView.SearchString,
                                                                     FriendsView.Filter,
                                                                     childViewContext,
                                                                     StopToken);
            });
        }

        private void OnNextFriendsRequired() {
            WrapToLoading(UpdateNextPageFriendsAsync, false);
        }

        /// <summary>
        /// The argument is unused; only the counter text and the Send button state are refreshed.
        /// </summary>
        private void OnSelectionFriends(IReadOnlyCollection<FriendViewModel> friends) {
            UpdateSelectedFriendsCount();
        }

        private void OnSearchChanged(string searchString) {
            WrapToLoading(SearchFriendsAsync, false);
        }

        /// <summary>
        /// Holds a search block and a loading state for the whole operation. A cancelled result
        /// cancels the entire gift center view and skips SetFriendsListContent. Otherwise, the list
        /// content is set after both scopes are disposed.
        /// </summary>
        private async void WrapToLoading(Func<Task<IOperationResult>> func, bool hideFriends) {
            using (_searchBlocker.Block()) {
                using (FriendsView.Loading(hideFriends)) {
                    var result = await func();
                    if (result.IsCancelled) {
                        ((ICancallable)GiftCenterView).Cancel();
                        return;
                    }
                }
            }
            FriendsView.SetFriendsListContent();
        }

        /// <summary>
        /// Full reload: clears the selection, refetches ids, loads the first page and drops
        /// previous selection states. Handlers are detached first, so the model and selection
        /// changes below don't trigger paging or count updates partway through.
        /// </summary>
        private async Task<IOperationResult> UpdateFriendsAsync() {
            FriendsView.HideMessage();
            FriendsModel.NextFriendsRequired -= OnNextFriendsRequired;
            FriendsSelectionBehavior.ItemsSelectionChanged -= OnSelectionFriends;
            FriendsSelectionBehavior.Clean();

            var friendsIdsResult = await GetFriendsIdsForGiftingIngredientAsync();
            // Cancellation or a dead controller stops here before any state changes, and
            // WrapToLoading then cancels the popup.
            if (friendsIdsResult.IsCancelled || IsControllerDead) { return OperationResult.Cancelled; }

            _friendsIds = friendsIdsResult.Result;
            var currentPageFriendsIds = GetCurrentPageFriendsIds();
            FriendViewModel[] friends;
            // With no matching ids, the detail request is skipped and an empty list is shown.
            if (currentPageFriendsIds.Length == 0) {
                friends = Array.Empty<FriendViewModel>();
            } else {
                var friendsResult = await ViewContext.ExecuteInChildAsync((childViewContext) => {
                    return GetFriendsForGiftingIngredientAsync(currentPageFriendsIds, childViewContext);
                });
                if (friendsResult.IsCancelled || IsControllerDead) { return OperationResult.Cancelled; }
                friends = friendsResult.Result;
            }

            FriendsModel.SetFriends(friends, _friendsIds.Length);
            FriendsSelectionBehavior.SetFriends(FriendsModel.Friends, dropStates: true);
            UpdateMessageText();
            UpdateSelectedFriendsCount();
            FriendsView.UpdateData(FriendsModel, _friendsIds.Length);
            // The paging handler is reattached through MarshalAsync, so it runs after this update
            // rather than within it. The alive check matters because the controller may have
            // stopped by the time the marshalled action runs.
            Canvas.Game.MarshalAsync(() => {
                if (IsControllerAlive) {
                    FriendsModel.NextFriendsRequired += OnNextFriendsRequired;
                }
            });
            // Reattached only after SetFriends, so selection changes made by that call don't reach
            // OnSelectionFriends.
            FriendsSelectionBehavior.ItemsSelectionChanged += OnSelectionFriends;
            return OperationResult.Completed;
        }

        /// <summary>
        /// Search keeps the current selection: the selection is not cleaned, states are kept, and
        /// selected friends stay at the top of the list.
        /// </summary>
        private async Task<IOperationResult> SearchFriendsAsync() {
            FriendsView.HideMessage();
            FriendsModel.NextFriendsRequired -= OnNextFriendsRequired;
            FriendsSelectionBehavior.ItemsSelectionChanged -= OnSelectionFriends;

            var friendsIdsResult = await GetFriendsIdsForGiftingIngredientAsync();
            if (friendsIdsResult.IsCancelled || IsControllerDead) { return OperationResult.Cancelled; }

            var selectedFriends = FriendsModel.SelectedFriends.ToArray();
            // Selected ids come first, followed by the search results minus those ids; Except also
            // drops duplicate ids. Example: if A and B are selected and the search returns C, A,
            // D, the result is A, B, C, D.
            _friendsIds = selectedFriends
                .Select(friend => friend.UserId)
                .Concat(friendsIdsResult.Result.Except(selectedFriends.Select(friend => friend.UserId)))
                .ToArray();

            // The first page starts after the selected ids, which are already loaded. Continuing
            // the example with a page size of 10, skipping 2 yields C and D.
            var currentPageFriendsIds = GetCurrentPageFriendsIds(selectedFriends.Length);
            FriendViewModel[] friends;
            if (currentPageFriendsIds.Length == 0) {
                // If the search found nothing beyond the selection, only the selected friends are
                // shown.
                friends = selectedFriends;
            } else {
                var friendsResult = await ViewContext.ExecuteInChildAsync((childViewContext) => {
                    return GetFriendsForGiftingIngredientAsync(currentPageFriendsIds, childViewContext);
                });
                if (friendsResult.IsCancelled || IsControllerDead) { return OperationResult.Cancelled; }
                friends = selectedFriends
                    .Concat(friendsResult.Result)
                    .ToArray();
            }

            FriendsModel.SetFriends(friends, _friendsIds.Length);
            FriendsSelectionBehavior.SetFriends(FriendsModel.Friends, false);
            UpdateMessageText();
            UpdateSelectedFriendsCount();
            FriendsView.UpdateData(FriendsModel, _friendsIds.Length);
            Canvas.Game.MarshalAsync(() => {
                if (IsControllerAlive) {
                    FriendsModel.NextFriendsRequired += OnNextFriendsRequired;
                }
            });
            FriendsSelectionBehavior.ItemsSelectionChanged += OnSelectionFriends;
            return OperationResult.Completed;
        }

        /// <summary>
        /// Loads the page that follows the items already loaded and appends it. Selection states
        /// are kept, and the view is not given new data.
        /// </summary>
        private async Task<IOperationResult> UpdateNextPageFriendsAsync() {
            FriendsModel.NextFriendsRequired -= OnNextFriendsRequired;
            FriendsSelectionBehavior.ItemsSelectionChanged -= OnSelectionFriends;

            // ActualCount items are already loaded, so skipping them gives the next page. With 45
            // ids, a page size of 20 and 40 loaded, the page holds the last 5 ids.
            var currentPageFriendsIds = GetCurrentPageFriendsIds(FriendsModel.ActualCount);
            var nextFriendsResult = await ViewContext.ExecuteInChildAsync((childViewContext) => {
                return GetFriendsForGiftingIngredientAsync(currentPageFriendsIds, childViewContext);
            });
            if (nextFriendsResult.IsCancelled || IsControllerDead) { return OperationResult.Cancelled; }

            FriendsModel.AddFriends(nextFriendsResult.Result);
            FriendsSelectionBehavior.SetFriends(FriendsModel.Friends, false);
            UpdateMessageText();
            UpdateSelectedFriendsCount();
            FriendsModel.NextFriendsRequired += OnNextFriendsRequired;
            FriendsSelectionBehavior.ItemsSelectionChanged += OnSelectionFriends;
            return OperationResult.Completed;
        }

        /// <summary>
        /// This method only shows the message; hiding it is left to UpdateFriendsAsync and
        /// SearchFriendsAsync, which clear it at their start.
        /// </summary>
        private void UpdateMessageText() {
            if (FriendsModel.Friends.Count == 0) {
                FriendsView.ShowMessage(NoFriendsMessage);
            }
        }

        private void UpdateSelectedFriendsCount() {
            var selectedCount = FriendsSelectionBehavior.SelectedFriendsCount;
            // The counter's maximum is the lower of the match count and the selection limit. For
            // example, 3 matches with a limit of 5 show a maximum of 3.
            var maxRequestedFriends = Math.Min(_friendsIds.Length, FriendsSelectionBehavior.MaxSelectedFriends);
            FriendsView.SelectedFriendsText(selectedCount, maxRequestedFriends);
            UpdateSendButtonState(selectedCount);
        }

        private void UpdateSendButtonState(int selectedCount) {
            // Send is enabled whenever at least one friend is selected.
            if (selectedCount == 0) {
                FriendsView.DisableSend();
                return;
            }
            FriendsView.EnableSend();
        }

        private string[] GetCurrentPageFriendsIds(int skip = 0) {
            // Shortcut: when all ids fit in one page and nothing is skipped, the stored array
            // itself is returned rather than a copy.
            if (_friendsIds.Length <= _chefSettings.FriendsPageSize && skip <= 0) return _friendsIds;
            return _friendsIds
                .Skip(skip)
                .Take(_chefSettings.FriendsPageSize)
                .ToArray();
        }

        /// <summary>
        /// Immutable inputs for one popup: the chef, the ingredient and its display name, and the
        /// selection limit, which is passed to both the friends view and the selection behavior.
        /// </summary>
        internal class Parameters {
            public readonly int ChefId;
            public readonly int IngredientId;
            public readonly string IngredientName;
            public readonly int MaxSelectedFriends;

            public Parameters(int chefId, int ingredientId, string ingredientName, int maxSelectedFriends) {
                ChefId = chefId;
                IngredientId = ingredientId;
                IngredientName = ingredientName;
                MaxSelectedFriends = maxSelectedFriends;
            }
        }
    }
}
