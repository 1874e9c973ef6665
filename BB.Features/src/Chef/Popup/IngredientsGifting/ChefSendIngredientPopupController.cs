/*
 * Drives the popup that sends an ingredient to chosen friends, filling in the send-specific steps
 * of the shared gifting controller base: the no-friends text, the friends view, how friends are
 * fetched and what sending does. Analytics events are sent on start, on the send click and on
 * filter changes, each before the base behavior runs. On send it collects the selected friends'
 * ids and calls the gifting service under a loading indicator, with all friends disabled. On
 * success it requests a chef data refresh, shows a notification and closes the gift center view.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.InGameNotifications;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Communication;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Models;
using BB.Features.GiftCenter.Views;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Features.Chef.Popup.IngredientsGifting
{
    internal class ChefSendIngredientPopupController : ChefIngredientsGiftingPopupControllerBase
    {
        private readonly IChefIngredientsGiftingViewFactory _ingredientsGiftingViewFactory;
        private readonly IChefIngredientsGiftingService _ingredientsGiftingService;
        private readonly IInGameNotificationsFacade _inGameNotificationsFacade;
        private readonly ChefEventAggregator _chefEventAggregator;
        private readonly ChefSession _chefSession;
        private readonly GameSession _gameSession;
        private readonly IChefAnalytics _chefAnalytics;

        public ChefSendIngredientPopupController(
            Parameters giftingParameters,
            IChefIngredientsGiftingViewFactory ingredientsGiftingViewFactory,
            IChefIngredientsGiftingService ingredientsGiftingService,
            IInGameNotificationsFacade inGameNotificationsFacade,
            ChefEventAggregator chefEventAggregator,
            ChefSession chefSession,
            GameSession gameSession,
            ChefSettings chefSettings,
            IChefAnalytics chefAnalytics) : base(giftingParameters, ingredientsGiftingViewFactory, chefSettings,
            ingredientsGiftingService)
        {
            _ingredientsGiftingViewFactory = ingredientsGiftingViewFactory;
            _ingredientsGiftingService = ingredientsGiftingService;
            _inGameNotificationsFacade = inGameNotificationsFacade;
            _chefEventAggregator = chefEventAggregator;
            _chefSession = chefSession;
            _gameSession = gameSession;
            _chefAnalytics = chefAnalytics;
        }

        protected override string NoFriendsMessage => GiftsStrings.ChefNoFriendsToSend;

        protected override void OnStart()
        {
            _chefAnalytics.SendFriendCenterBarterMenuSend(GiftingParameters.ChefId);

            base.OnStart();
        }

        protected override IFriendsView CreateFriendsView()
        {
            return _ingredientsGiftingViewFactory.CreateSendIngredientFriendsView(GiftingParameters.ChefId,
                GiftingParameters.IngredientId,
                GiftingParameters.IngredientName, GiftingParameters.MaxSelectedFriends);
        }

        protected override Task<IOperationResult<FriendViewModel[]>> GetFriendsForGiftingIngredientAsync(
            string[] friendsIds, IViewContext childViewContext)
        {
            // The fetch is scoped to this controller's ingredient and chef, limited to the given
            // friend ids, and gets the child view context and StopToken from the base class.
            return _ingredientsGiftingService.GetFriendsForSendIngredientAsync(this,
                GiftingParameters.ChefId, GiftingParameters.IngredientId, friendsIds, childViewContext, StopToken);
        }

        protected override async void OnSend()
        {
            _chefAnalytics.SendChefSendButtonClicked(_chefSession.Id);

            // The ids are captured before the await, so they reflect the selection at the moment
            // of the click.
            var friendIds = FriendsModel.SelectedFriends.SelectArray(friend => friend.UserId);
            IOperationResult sendResult;
            // The loading scope is disposed when the block exits, whether the send call returns or
            // throws.
            using (FriendsView.Loading())
            {
                FriendsSelectionBehavior.DisableAllFriends();
                // The gift message fills GiftMessageFormat with the player's user name as argument
                // 0 and the ingredient name as argument 1.
                sendResult = await ViewContext.ExecuteInChildAsync(childViewContext =>
                    _ingredientsGiftingService.SendIngredientToFriendsAsync(this,
                        GiftingParameters.ChefId, GiftingParameters.IngredientId,
                        friendIds, string.Format(_chefSession.Config.GiftMessageFormat,
                            _gameSession.UserProfile.UserName, GiftingParameters.IngredientName), childViewContext,
                        StopToken));
            }

            // The controller may have stopped while the send was awaited, so the success steps run
            // only if it is still alive and the result completed.
            if (sendResult.IsCompleted && IsControllerAlive)
            {
                _chefEventAggregator.ChefDataUpdateRequested.Raise();

                // The notification is given a count of 1, however many friends were selected.
                _inGameNotificationsFacade.ShowSendGiftableItemNotification(GiftingParameters.IngredientName, 1);

                GiftCenterView.DoClose(Unit.Nothing);
            }
        }

        protected override void OnFilterChanged(GiftCenterFriendsFilter filter)
        {
            _chefAnalytics.SendIngredientSendFriendsFilterChanged(_chefSession.Id, filter);

            base.OnFilterChanged(filter);
        }
    }
}
