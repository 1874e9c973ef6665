/*
 * Drives the family-reunion ingredient info popup and adds analytics and friend gifting on top of
 * the base controller. CreatePopup builds the popup and keeps it in _popup, which OnStart and
 * OnStop later use to attach and detach the request-from-friend handler. Send, request and gift
 * clicks each report an analytics event before doing their work. Sending and requesting each open
 * a child popup command inside a child view context, using amounts taken from the session's tier
 * gifting limits.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.IngredientInfoPopup.Table;
using BB.Features.Chef.Popup.IngredientsGifting;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.InboxTimers;
using BB.Features.ShareWithFriends;
using Ioc;

namespace BB.Features.Chef.Popup.IngredientInfoPopup {
    internal class FamilyReunionIngredientInfoPopupController : ChefIngredientInfoPopupController {
        private readonly ChefSession _chefSession;
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IShowChefRequestIngredientPopupCommand _showChefRequestIngredientPopupCommand;
        private readonly IShowChefSendIngredientPopupCommand _showChefSendIngredientPopupCommand;
        private readonly IChefAnalytics _chefAnalytics;
        /// <summary>
        /// Set only in CreatePopup; OnStart and OnStop dereference it, so CreatePopup must have run
        /// before either of them.
        /// </summary>
        private IFamilyReunionIngredientInfoPopup _popup;

        public FamilyReunionIngredientInfoPopupController(Parameters parameters,
            ChefSession chefSession,
            IUiFactory uiFactory,
            IChefResourcesPathResolver chefResourcesPathResolver,
            IInboxTimersFacade inboxTimersFacade,
            ChefEventAggregator eventAggregator,
            IGiftCenterSettings giftCenterSettings,
            IChefIngredientInfoPopupViewModelFactory viewModelFactory,
            System.Func<IngredientInfoShowingBehaviorFactory> showingBehaviorFactory,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            IShowChefRequestIngredientPopupCommand showChefRequestIngredientPopupCommand,
            IShowChefSendIngredientPopupCommand showChefSendIngredientPopupCommand,
            IOpenShareWithFriendsPopupCommand openShareWithFriendsPopupCommand,
            IChefAnalytics chefAnalytics) : base(parameters,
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
            _uiFactory = uiFactory;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _showChefRequestIngredientPopupCommand = showChefRequestIngredientPopupCommand;
            _showChefSendIngredientPopupCommand = showChefSendIngredientPopupCommand;
            _chefAnalytics = chefAnalytics;
        }

        protected override void OnStart() {
            base.OnStart();
            // The pantry-ingredient-clicked analytics event is sent once for every start of this
            // controller.
            _chefAnalytics.SendPantryIngredientClicked(_chefSession.Id);
            // Subscribes after base.OnStart, and OnStop detaches it before base.OnStop, which
            // keeps setup and teardown in mirrored order.
            _popup.RequestFromFriendClicked += OnRequestFromFriendClicked;
        }

        protected override void OnStop() {
            _popup.RequestFromFriendClicked -= OnRequestFromFriendClicked;
            base.OnStop();
        }

        protected override IChefIngredientInfoPopup CreatePopup() {
            _popup = _uiFactory.Create<IFamilyReunionIngredientInfoPopup>(
                _chefResourcesPathResolver.GetChefIngredientInfoPopupPath(_chefSession.Id),
                true);
            return _popup;
        }

        protected override Task ProcessIngredientSendAsync(IngredientModel ingredient) {
            // The amount offered is the smaller of the tier's send limit and the amount the player
            // owns, cast to int, which truncates. For example, a limit of 5 and an owned amount of
            // 3.7 give (int)3.7 = 3, so Min(5, 3) = 3. The lookup in AllIngredients expects the
            // ingredient id to be present.
            return ViewContext.ExecuteInChildAsync(viewContext => _showChefSendIngredientPopupCommand.ExecuteAsync(this,
                _chefSession.Id,
                ingredient.Id,
                ingredient.Name,
                System.Math.Min(
                    _chefSession.UserTier.GiftingLimitations.IngredientSendAmount,
                    (int)_chefSession.Restaurant.AllIngredients[ingredient.Id].Amount),
                viewContext,
                StopToken));
        }

        /// <summary>
        /// Analytics is recorded before the base handling runs for the request click.
        /// </summary>
        protected override void OnRequestClicked(IngredientModel ingredient) {
            _chefAnalytics.SendRequestViaFacebookButtonClicked(_chefSession.Id);
            base.OnRequestClicked(ingredient);
        }

        /// <summary>
        /// Analytics is recorded before the base handling runs for the gift click.
        /// </summary>
        protected override void OnGiftClicked(IngredientModel ingredient) {
            _chefAnalytics.SendChefSendFriendButtonClicked(_chefSession.Id);
            base.OnGiftClicked(ingredient);
        }

        /// <summary>
        /// Declared async void because it is an event handler, so its caller cannot await it.
        /// </summary>
        private async void OnRequestFromFriendClicked(IngredientModel ingredient) {
            _chefAnalytics.SendRequestFromFriendButtonClicked(_chefSession.Id);

            // The using block keeps the request button blocked until the child request popup task
            // ends, and it also releases the block if the task throws.
            using (_popup.BlockRequestButton()) {
                await ViewContext.ExecuteInChildAsync(viewContext =>
                    _showChefRequestIngredientPopupCommand.ExecuteAsync(_chefSession.Id,
                        ingredient.Id,
                        ingredient.Name,
                        _chefSession.UserTier.GiftingLimitations.IngredientRequestAmount,
                        this,
                        viewContext,
                        StopToken));
            }
        }
    }
}
