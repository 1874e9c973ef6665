/*
 * Drives the wonderland ingredient info popup and routes ingredient sending through the gift
 * center, not a dedicated send popup. CreatePopup builds the plain popup type from the session's
 * resource path. ProcessIngredientSendAsync turns the ingredient into a giftable item, gives it a
 * title and a personalized message, and opens the gift center with that item.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.IngredientInfoPopup.Table;
using BB.Features.Communication;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.InboxTimers;
using BB.Features.GiftCenter.Utils;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.ShareWithFriends;

namespace BB.Features.Chef.Popup.IngredientInfoPopup {
    internal class WonderlandIngredientInfoPopupController : ChefIngredientInfoPopupController {
        private readonly ChefSession _chefSession;
        private readonly GameSession _gameSession;
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IOpenGiftCenterCommand _openGiftCenterCommand;

        public WonderlandIngredientInfoPopupController(Parameters parameters,
            ChefSession chefSession,
            GameSession gameSession,
            IUiFactory uiFactory,
            IChefResourcesPathResolver chefResourcesPathResolver,
            IInboxTimersFacade inboxTimersFacade,
            ChefEventAggregator eventAggregator,
            IGiftCenterSettings giftCenterSettings,
            IOpenGiftCenterCommand openGiftCenterCommand,
            IChefIngredientInfoPopupViewModelFactory viewModelFactory,
            Func<IngredientInfoShowingBehaviorFactory> showingBehaviorFactory,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            IOpenShareWithFriendsPopupCommand openShareWithFriendsPopupCommand) : base(parameters,
            chefSession,
            chefResourcesPathResolver,
            inboxTimersFacade,
            eventAggregator,
            giftCenterSettings,
            viewModelFactory,
            showingBehaviorFactory,
            bingoSocialNetworkSettings,
            openShareWithFriendsPopupCommand) {
            _chefSession = chefSession;
            _gameSession = gameSession;
            _uiFactory = uiFactory;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _openGiftCenterCommand = openGiftCenterCommand;
        }

        /// <summary>
        /// Creates the base popup interface, so this variant has no request-from-friend event.
        /// </summary>
        protected override IChefIngredientInfoPopup CreatePopup() {
            return _uiFactory.Create<IChefIngredientInfoPopup>(
                _chefResourcesPathResolver.GetChefIngredientInfoPopupPath(_chefSession.Id),
                true);
        }

        protected override Task ProcessIngredientSendAsync(IngredientModel ingredient) {
            var giftableItem = ingredient.ToGiftableItem();
            // Title and message come from the session config, not from the ingredient.
            giftableItem.Title = _chefSession.Config.GiftTitle;
            // GiftMessageFormat takes the user name as {0} and the ingredient name as {1}. For
            // example, the format "{0} sent you {1}" with the values "Player" and "Flour" gives
            // "Player sent you Flour".
            giftableItem.Message =
                string.Format(_chefSession.Config.GiftMessageFormat, _gameSession.UserProfile.UserName, ingredient.Name);
            // Tags the item with the chef session id through the factory options.
            giftableItem.Options = new CollectedItemViewFactoryOptions { FeatureId = _chefSession.Id };
            var giftCenterOpeningParameters = GiftCenterOpeningParameters.SendGiftableItem(giftableItem,
                RewardType.ChefIngredient);
            // Sets the collection gift limit to 1 and opens the gift center without selecting
            // friends at start.
            giftCenterOpeningParameters.CollectionGiftLimit = 1;
            giftCenterOpeningParameters.SelectFriendsAtStart = false;

            // Returns the command's task, so the caller awaits the gift center flow.
            return _openGiftCenterCommand.ExecuteAsync(this, giftCenterOpeningParameters, ViewContext);
        }
    }
}
