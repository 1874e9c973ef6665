/*
 * Request flavour of the ingredient gifting popup: the list uses the request filters and the
 * request-specific detail call, and Send asks the selected friends for the ingredient. It adds
 * analytics for the popup impression, the Send click and filter changes. On a completed request,
 * it refreshes chef data, shows a notification and closes the popup.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Infrastructure;
using BB.Features.GiftCenter.Models;
using BB.Features.GiftCenter.Views;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.InGameNotifications;
using Core;
using Monosyne;
using BB.Assets;
using BB.Features.Chef.Infrastructure.Analytics;

using static BB.Utils.EnumerableExtensions;

namespace BB.Features.Chef.Popup.IngredientsGifting {
    internal class ChefRequestIngredientPopupController : ChefIngredientsGiftingPopupControllerBase {
        protected override string NoFriendsMessage => GiftCenter.GiftsStrings.ChefNoFriendsToRequest;

        /// <summary>
        /// Kept here as well because the base class holds its own copies privately.
        /// </summary>
        private readonly IChefIngredientsGiftingViewFactory _ingredientsGiftingViewFactory;
        private readonly IChefIngredientsGiftingService _ingredientsGiftingService;
        private readonly ChefEventAggregator _chefEventAggregator;
        private readonly IInGameNotificationsFacade _inGameNotificationsFacade;
        private readonly IChefAnalytics _chefAnalytics;

        public ChefRequestIngredientPopupController(Parameters giftingParameters,
                                                    IChefIngredientsGiftingViewFactory ingredientsGiftingViewFactory,
                                                    IChefIngredientsGiftingService ingredientsGiftingService,
                                                    ChefEventAggregator chefEventAggregator,
                                                    ChefSettings chefSettings,
                                                    IInGameNotificationsFacade inGameNotificationsFacade,
                                                    IChefAnalytics chefAnalytics) : base(giftingParameters, ingredientsGiftingViewFactory, chefSettings, ingredientsGiftingService) {
            _ingredientsGiftingViewFactory = ingredientsGiftingViewFactory;
            _ingredientsGiftingService = ingredientsGiftingService;
            _chefEventAggregator = chefEventAggregator;
            _inGameNotificationsFacade = inGameNotificationsFacade;
            _chefAnalytics = chefAnalytics;
        }

        /// <summary>
        /// base.OnStart is async void, so it runs only until its first pending await. By then the
        /// view is being shown and the first load has started, and the impression is sent after
        /// that.
        /// </summary>
        protected override void OnStart() {
            base.OnStart();
            _chefAnalytics.SendIngredientRequestPopupImpression(GiftingParameters.ChefId);
        }


        protected override IFriendsView CreateFriendsView() {
            return _ingredientsGiftingViewFactory.CreateRequestIngredientFriendsView(GiftingParameters.ChefId,
                                                                                     GiftingParameters.IngredientId,
                                                                                     GiftingParameters.IngredientName,
                                                                                     GiftingParameters.MaxSelectedFriends);
        }

        /// <summary>
        /// Page details come from the request-specific service call, bound to StopToken.
        /// </summary>
        protected override Task<IOperationResult<FriendViewModel[]>> GetFriendsForGiftingIngredientAsync(string[] friendsIds,
                IViewContext childViewContext) {
            return _ingredientsGiftingService.GetFriendsForRequestIngredientAsync(this,
                    GiftingParameters.ChefId,
                    GiftingParameters.IngredientId,
                    friendsIds,
                    childViewContext,
                    StopToken);
        }

        protected override async void OnSend() {
            _chefAnalytics.SendChefRequestButtonClicked(GiftingParameters.ChefId);
            // Ids are copied before loading, so the request uses the selection as it was when Send
            // was clicked.
            string[] friendIds = FriendsModel.SelectedFriends.SelectArray(friend => friend.UserId);
            IOperationResult result;

            // The list stays visible under the loading state, and all friends are disabled before
            // the request goes out.
            using (FriendsView.Loading(hideFriends: false)) {
                FriendsSelectionBehavior.DisableAllFriends();
                result = await ViewContext.ExecuteInChildAsync((childViewContext) => {
                    return _ingredientsGiftingService.RequestIngredientFromFriendsAsync(this,
                                                                                        GiftingParameters.ChefId,
                                                                                        GiftingParameters.IngredientId,
                                                                                        friendIds,
                                                                                        childViewContext,
                                                                                        StopToken);
                });
            }
            // Only a completed result while the controller is alive triggers the chef data
            // refresh, the notification and the close; a failed or cancelled request leaves the
            // popup open.
            if (result.IsCompleted && IsControllerAlive) {
                _chefEventAggregator.ChefDataUpdateRequested.Raise();
                _inGameNotificationsFacade.ShowRequestRewardNotification();
                GiftCenterView.DoClose(Unit.Nothing);
            }
        }

        /// <summary>
        /// Logs the new filter before the base reload, which clears the selection.
        /// </summary>
        protected override void OnFilterChanged(GiftCenterFriendsFilter filter) {
            _chefAnalytics.SendIngredientRequestFriendsFilterChanged(GiftingParameters.ChefId, filter);
            base.OnFilterChanged(filter);
        }
    }
}
