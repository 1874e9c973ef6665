/*
 * Drives the ingredient info popup: it builds one scroll item per ingredient, feeds them to a
 * looped table positioned at the requested ingredient, shows the popup, and completes once showing
 * ends. OnInitialize creates the popup and must run before OnStart. OnStart wires the popup and
 * aggregator events, and OnStop removes them. Gift, request and request-from-friend clicks each
 * block their button while a child popup or command runs. Gifting first asks for confirmation when
 * the ingredient is tied to an active trade offer. Chef data updates rebuild the table from the
 * session's current ingredients.
 */
namespace BB.Features.Chef.Popup.IngredientInfoPopup
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.Commands;
    using Bsn;
    using Chef.Common;
    using Chef.Domain.Models;
    using Chef.Domain.Sessions;
    using Chef.Infrastructure;
    using Chef.Infrastructure.Analytics;
    using Chef.Popup.Common;
    using Chef.Popup.IngredientInfoPopup.Table;
    using Chef.Popup.IngredientsGifting;
    using Chef.Popup.Pantry.TradeOffer.ConfirmationPopups;
    using Communication.Gifts.Dto;
    using Controllers;
    using Core;
    using BB.Features.GiftCenter;
    using BB.Features.GiftCenter.InboxTimers;
    using Models.Rewards;
    using Monosyne;
    using ShareWithFriends;
    using UI.ShowingBehavior;
    using Utils.Showing;
    internal class ChefIngredientInfoPopupController : ControllerWithResultBase<Unit>
    {
        /// <summary>
        /// Number of padding slots on each side of the looped table; the table model receives twice
        /// this value.
        /// </summary>
        private const int ExtraItemsForLoopedSlide = 1000;

        /// <summary>
        /// Input for the popup: the ingredients to page through and the index of the one shown
        /// first.
        /// </summary>
        internal sealed class Parameters
        {
            public readonly IngredientModel[] Ingredients;
            public readonly int InitialViewModelIndex;

            public Parameters(IngredientModel[] ingredients, int initialViewModelIndex)
            {
                Ingredients = ingredients;
                InitialViewModelIndex = initialViewModelIndex;
            }
        }

        private readonly Parameters _parameters;
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IInboxTimersFacade _inboxTimersFacade;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IGiftCenterSettings _giftCenterSettings;
        private readonly IChefIngredientInfoPopupViewModelFactory _viewModelFactory;
        private readonly Func<IngredientInfoShowingBehaviorFactory> _showingBehaviorFactory;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly IOpenShareWithFriendsPopupCommand _openShareWithFriendsPopupCommand;
        private readonly IUiFactory _uiFactory;
        private readonly IShowChefRequestIngredientPopupCommand _showChefRequestIngredientPopupCommand;
        private readonly IShowChefSendIngredientPopupCommand _showChefSendIngredientPopupCommand;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IShowPopupCommand _showPopupCommand;

        private IChefIngredientInfoPopup _popup;
        /// <summary>
        /// Linked to StopToken in OnStart, so either a close request or the controller stopping
        /// cancels the show.
        /// </summary>
        private CancellationTokenSource _closePopupLinkedTokenSource;

        public ChefIngredientInfoPopupController(Parameters parameters, ChefSession chefSession,
            IChefResourcesPathResolver chefResourcesPathResolver, IInboxTimersFacade inboxTimersFacade,
            ChefEventAggregator eventAggregator, IGiftCenterSettings giftCenterSettings,
            IChefIngredientInfoPopupViewModelFactory viewModelFactory, Func<IngredientInfoShowingBehaviorFactory> showingBehaviorFactory,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings, IOpenShareWithFriendsPopupCommand openShareWithFriendsPopupCommand,
            IUiFactory uiFactory, IShowChefRequestIngredientPopupCommand showChefRequestIngredientPopupCommand, IShowChefSendIngredientPopupCommand showChefSendIngredientPopupCommand, IChefAnalytics chefAnalytics, IShowPopupCommand showPopupCommand)
        {
            _parameters = parameters;
            _chefSession = chefSession;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _inboxTimersFacade = inboxTimersFacade;
            _eventAggregator = eventAggregator;
            _giftCenterSettings = giftCenterSettings;
            _viewModelFactory = viewModelFactory;
            _showingBehaviorFactory = showingBehaviorFactory;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _openShareWithFriendsPopupCommand = openShareWithFriendsPopupCommand;
            _uiFactory = uiFactory;
            _showChefRequestIngredientPopupCommand = showChefRequestIngredientPopupCommand;
            _showChefSendIngredientPopupCommand = showChefSendIngredientPopupCommand;
            _chefAnalytics = chefAnalytics;
            _showPopupCommand = showPopupCommand;
        }

        protected override void OnInitialize()
        {
            _popup = _uiFactory.Create<IChefIngredientInfoPopup>(_chefResourcesPathResolver.GetChefIngredientInfoPopupPath(_chefSession.Id), true);
            var contentItemPath = _chefResourcesPathResolver.GetChefIngredientInfoPopupContentItemPath(_chefSession.Id);
            var scrollItemViewModels = CreateScrollItemViewModels(_parameters.Ingredients);
            // Scroll view height is the average dish-table row count, rounded up: row counts 2, 3
            // and 3 average 2.67, which gives 3. Ingredients must be non-empty, because Average
            // throws on an empty sequence.
            var infiniteScrollViewHeight = (int)Math.Ceiling(scrollItemViewModels.Average(m => m.DishesTableModel.ItemsCount));
            var infiniteScrollModel = new ChefIngredientInfoPopupTableModel(scrollItemViewModels, 2 * ExtraItemsForLoopedSlide);
            // Rounds 1000 down to a multiple of the ingredient count. For 3 ingredients, 1000 % 3
            // = 1 gives 999, so middleBegin + InitialViewModelIndex sits near the middle of the
            // padding with the same remainder modulo the count as the requested index.
            var middleBegin = ExtraItemsForLoopedSlide - ExtraItemsForLoopedSlide % _parameters.Ingredients.Length;
            var cookingFeedbackTemplatePath = _chefResourcesPathResolver.GetDishTemplatePath(_chefSession.Id, ChefDishTemplateType.IngredientInfoPopup);
            _popup.Initialize(contentItemPath, cookingFeedbackTemplatePath, infiniteScrollViewHeight, infiniteScrollModel, middleBegin + _parameters.InitialViewModelIndex);
        }

        /// <summary>
        /// Async void, so the caller does not await it; Complete runs only after ShowAsync returns.
        /// </summary>
        protected override async void OnStart()
        {
            _closePopupLinkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
            _popup.GiftClicked += OnGiftClicked;
            _popup.RequestClicked += OnRequestClicked;
            // These subscriptions and the popup handlers are removed in OnStop and must stay
            // paired with it.
            _eventAggregator.ChefDataUpdated.Subscribe(OnChefDataUpdated);
            _eventAggregator.IngredientInfoPopupCloseRequested.Subscribe(OnCloseRequested);
            _popup.RequestFromFriendClicked += OnRequestFromFriendClicked;
            // Logged on every start, before the popup is visible.
            _chefAnalytics.SendPantryIngredientClicked(_chefSession.Id);
            await ViewContext.ShowAsync(_popup, _closePopupLinkedTokenSource.Token, _showingBehaviorFactory().WithScaleIn().WithFadeIn()
                .WithShownCallback(() =>
                {
                    // Raised from the shown callback, so listeners hear of the popup only once its
                    // show has finished.
                    _eventAggregator.IngredientInfoPopupOpened.Raise();
                    return Task.CompletedTask;
                }).Create());
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            _eventAggregator.ChefDataUpdated.Unsubscribe(OnChefDataUpdated);
            _eventAggregator.IngredientInfoPopupCloseRequested.Unsubscribe(OnCloseRequested);
            _popup.GiftClicked -= OnGiftClicked;
            _popup.RequestClicked -= OnRequestClicked;
            _popup.RequestFromFriendClicked -= OnRequestFromFriendClicked;
        }

        /// <summary>
        /// Releases the popup created in OnInitialize.
        /// </summary>
        protected override void OnDispose()
        {
            _popup.Dispose();
        }

        private void OnCloseRequested()
        {
            // Cancels only the linked source, which ends the ShowAsync call in OnStart without
            // stopping the controller through StopToken.
            _closePopupLinkedTokenSource.Cancel();
        }

        /// <summary>
        /// Sends at most the tier's send limit and never more than the player owns: with a limit of
        /// 5 and 3 owned, the send popup gets 3. The amount is read from the session's current
        /// restaurant data, not from the passed model.
        /// </summary>
        private Task ProcessIngredientSendAsync(IngredientModel ingredient)
        {
            return ViewContext.ExecuteInChildAsync(vc => _showChefSendIngredientPopupCommand.ExecuteAsync(this, _chefSession.Id, ingredient.Id, ingredient.Name,
                Math.Min(_chefSession.UserTier.GiftingLimitations.IngredientSendAmount, (int)_chefSession.Restaurant.AllIngredients[ingredient.Id].Amount), vc, StopToken));
        }

        /// <summary>
        /// The request button stays blocked until the share-with-friends flow finishes, because the
        /// using block disposes the blocker after the await.
        /// </summary>
        private async void OnRequestClicked(IngredientModel ingredient)
        {
            _chefAnalytics.SendRequestViaFacebookButtonClicked(_chefSession.Id);
            using (_popup.BlockRequestButton())
            {
                await ProcessIngredientRequestAsync(ingredient);
            }
        }

        /// <summary>
        /// Validation runs inside the send-button block, so the button stays disabled through the
        /// trade-offer confirmation as well as the send popup.
        /// </summary>
        protected virtual async void OnGiftClicked(IngredientModel ingredient)
        {
            _chefAnalytics.SendChefSendFriendButtonClicked(_chefSession.Id);
            using (_popup.BlockSendButton())
            {
                if (await ValidateIngredientAsync(ingredient))
                {
                    await ProcessIngredientSendAsync(ingredient);
                }
            }
        }

        /// <summary>
        /// Returns true at once for ingredients unrelated to a trade offer. Otherwise it returns
        /// the confirmation answer, and false when the popup was cancelled or the controller died
        /// meanwhile; analytics is sent only for an actual answer.
        /// </summary>
        private async Task<bool> ValidateIngredientAsync(IngredientModel ingredient)
        {
            if (IsIngredientForTradeOffer(ingredient))
            {
                var confirmationResult = await ShowConfirmationPopupAsync();
                if (confirmationResult.IsCancelled || IsControllerDead)
                {
                    return false;
                }

                _chefAnalytics.SendTradeOfferTryingToSendIngredientFromTradeOfferConfirmationClicked(_chefSession.Id, confirmationResult.Result);
                return confirmationResult.Result;
            }

            return true;
        }

        /// <summary>
        /// True when an active trade offer needs this ingredient and the player holds fewer than
        /// the offer amount plus the send limit. For example, if the offer needs 4, the limit is 5
        /// and 8 are owned, then 8 &lt; 9 and confirmation is asked; with 10 owned it is not.
        /// </summary>
        private bool IsIngredientForTradeOffer(IngredientModel ingredient)
        {
            return _chefSession.TradeOffer.IsActive
                && _chefSession.TradeOffer.Ingredients.Any(i =>
                    i.Ingredient.Equals(ingredient) && ingredient.Amount
                                                    < i.Amount + _chefSession.UserTier.GiftingLimitations.IngredientSendAmount);
        }

        private Task<OperationResult<bool>> ShowConfirmationPopupAsync()
        {
            // XOR flips RewardsComponentSetup, which the factory's default options include, so
            // this clears it for the confirmation popup.
            var showingBehavior = _showingBehaviorFactory()
                .Setup(b => b.ShowOptions ^= ShowingBehaviorOptions.RewardsComponentSetup)
                .WithFade()
                .Create();
            return ViewContext.ExecuteInChildAsync(childViewContext =>
                _showPopupCommand.CreateAndShowPopupAsync<IChefTradeOfferConfirmationPopup, bool>(
                    _chefResourcesPathResolver.GetTradeOfferSendIngredientConfirmationPopupPath(_chefSession.Id), childViewContext, StopToken, null, showingBehavior));
        }

        private ChefIngredientInfoPopupItemViewModel[] CreateScrollItemViewModels(IngredientModel[] modelsToShow)
        {
            return modelsToShow.Select(CreateScrollItemViewModel).ToArray();
        }

        private ChefIngredientInfoPopupItemViewModel CreateScrollItemViewModel(IngredientModel ingredientModel)
        {
            var imagePath = _chefResourcesPathResolver.GetIngredientImagePath(_chefSession.Id, ingredientModel.Id, ChefResourceSize.Large);
            var giftExpirationDate = _inboxTimersFacade.GetMessageExpirationDate(MessageType.Gift, RewardType.ChefIngredient);
            var requestExpirationDate = _inboxTimersFacade.GetMessageExpirationDate(MessageType.Request, RewardType.ChefIngredient);
            // The gift center is shown only when it is supported and at least one of send, request
            // or social features is enabled.
            var isGiftCenterVisible = _giftCenterSettings.SupportsGiftCenter
                                      && (_giftCenterSettings.SupportsSendGifts || _giftCenterSettings.SupportsRequestGifts || _giftCenterSettings.SupportsShowingSocialFeatures);
            var isSendGiftFromGiftCenterOnly = _giftCenterSettings.SupportsGiftCenter && _bingoSocialNetworkSettings.IsSendGiftsOnlyFeatureEnabled;
            return new ChefIngredientInfoPopupItemViewModel(ingredientModel, imagePath, isGiftCenterVisible, isSendGiftFromGiftCenterOnly,
                giftExpirationDate, _giftCenterSettings.SupportsRequestGifts, requestExpirationDate,
                _viewModelFactory.CreateDishesTableModel(ingredientModel), _chefSession.UserTier.GiftingLimitations, _chefSession.UserTier.Id);
        }

        /// <summary>
        /// Looks up each original ingredient again by Id and drops any that are missing from the
        /// restaurant. The table is rebuilt with fresh amounts, but the view height and starting
        /// position set in OnInitialize are kept. The event mode is not used.
        /// </summary>
        private void OnChefDataUpdated(ChefDataUpdatedEventMode eventMode)
        {
            var ingredientModels = _parameters.Ingredients.Select(x =>
            {
                _chefSession.Restaurant.AllIngredients.TryGetValue(x.Id, out var ingredient);
                return ingredient;
            }).Where(x => x != null).ToArray();
            var infiniteScrollModel = new ChefIngredientInfoPopupTableModel(CreateScrollItemViewModels(ingredientModels), 2 * ExtraItemsForLoopedSlide);
            _popup.SetModel(infiniteScrollModel);
        }

        private Task ProcessIngredientRequestAsync(IngredientModel ingredient)
        {
            var requestedItem = new RequestedItem
            {
                Id = ingredient.Id,
                Name = ingredient.Name,
                RewardType = RewardType.ChefIngredient,
                Options = new Rewards.CollectedItemViewFactoryOptions { FeatureId = _chefSession.Id }
            };
            // Requests go through the generic share-with-friends flow; FeatureId ties the
            // requested item to this chef session.
            return _openShareWithFriendsPopupCommand.ExecuteAsync(this, requestedItem, ViewContext);
        }

        /// <summary>
        /// Shares the request-button blocker with OnRequestClicked and asks for the tier's request
        /// amount rather than the send amount.
        /// </summary>
        private async void OnRequestFromFriendClicked(IngredientModel ingredient)
        {
            _chefAnalytics.SendRequestFromFriendButtonClicked(_chefSession.Id);
            using (_popup.BlockRequestButton())
            {
                await ViewContext.ExecuteInChildAsync(vc => _showChefRequestIngredientPopupCommand.ExecuteAsync(_chefSession.Id, ingredient.Id, ingredient.Name,
                    _chefSession.UserTier.GiftingLimitations.IngredientRequestAmount, this, vc, StopToken));
            }
        }
    }
}
