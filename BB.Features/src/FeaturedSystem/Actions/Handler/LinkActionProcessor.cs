/*
 * Turns a game link action into a LinkActionHandlingResult by switching on its link type. Most
 * types go to an injected navigation handler or command. A few dispatch a bubbling event at once
 * and return a result whose task waits on that event, and others wrap the work in a deferred
 * Interrupt task. Any type without a case goes to a flow that resolves a navigator from the raw
 * link, reporting thrown exceptions or returned error contexts under one GameLinks error code.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.External.Bsn.HelpFriendsPopup;
using BB.Features.Chef.Infrastructure;
using BB.Features.City;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.ErrorHandling;
using BB.Features.Events;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.GameLinks;
using BB.Features.FeaturedSystem.GameLinks.Models;
using BB.Features.Login.Common;
using BB.Features.MapMilestones.Commands;
using BB.Features.MapMilestones.Converters;
using BB.Features.MapMilestones.Models;
using BB.Features.MetaChallenge.Common;
using BB.Features.MetaChallenge.Common.Analytics;
using BB.Features.Quests;
using BB.Features.SaveUpGame.Common;
using BB.Features.VideoAds.Ccpa.Common;
using XLog;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    public class LinkActionProcessor : ILinkActionProcessor
    {
        private readonly IGameLinkDependenciesResolver _gameLinkDependenciesResolver;
        private readonly IPvpNavigationHandler _pvpNavigationHandler;
        private readonly IErrorHandler _errorHandler;
        private readonly IOpenPopupHandler _openPopupHandler;
        private readonly ICityMapper _cityMapper;
        private readonly IAlbumNavigationHandler _albumNavigationHandler;
        private readonly IChefLinkActionHandler _chefLinkActionHandler;
        private readonly IPiggyNavigationHandler _piggyNavigationHandler;
        private readonly IPlayerTournamentNavigationHandler _playerTournamentNavigationHandler;
        private readonly IMapMilestoneNavigationHandler _mapMilestoneNavigationHandler;
        private readonly IOpenMetaChallengeCommand _openMetaChallengeCommand;
        private readonly IOpenQuestsCommand _openQuestsCommand;
        private readonly ISaveUpGameNavigationHandler _saveUpGameNavigationHandler;
        private readonly IDailyBonusNavigationHandler _dailyBonusNavigationHandler;
        private readonly IEditProfileNavigationHandler _editProfileNavigationHandler;
        private readonly IInventoryActionHandler _inventoryActionHandler;
        private readonly IRateUsNavigationHandler _rateUsNavigationHandler;
        private readonly IContactUsNavigationHandler _contactUsNavigationHandler;
        private readonly IFriendsProfileNavigationHandler _friendsProfileNavigationHandler;
        private readonly ISyncFbFriendsNavigationHandler _syncFbFriendsNavigationHandler;
        private readonly IVideoAdsNavigationHandler _videoAdsNavigationHandler;
        private readonly ICcpaFacade _ccpaFacade;
        private readonly ILinkOrLoginCommand _linkOrLoginCommand;
        private readonly IShowChefHelpFriendsPopupCommand _showChefHelpFriendsPopupCommand;
        private readonly IShowRequestIdfaTrackingDialogNavigationHandler _showRequestIdfaTrackingDialogNavigationHandler;
        private readonly IFaceliftOpenNotificationsSettingsNavigationHandler _faceliftOpenNotificationsSettingsNavigationHandler;

        /// <summary>
        /// Parameter order differs from field order, and the daily-bonus handler arrives as
        /// wheelNavigationHandler.
        /// </summary>
        public LinkActionProcessor(IErrorHandler errorHandler, IOpenPopupHandler openPopupHandler,
            ICityMapper cityMapper, IAlbumNavigationHandler albumNavigationHandler,
            IChefLinkActionHandler chefLinkActionHandler, IPiggyNavigationHandler piggyNavigationHandler,
            IPlayerTournamentNavigationHandler playerTournamentNavigationHandler,
            IMapMilestoneNavigationHandler mapMilestoneNavigationHandler,
            IOpenMetaChallengeCommand openMetaChallengeCommand, IOpenQuestsCommand openQuestsCommand,
            ISaveUpGameNavigationHandler saveUpGameNavigationHandler,
            IDailyBonusNavigationHandler wheelNavigationHandler,
            IEditProfileNavigationHandler editProfileNavigationHandler,
            IInventoryActionHandler inventoryActionHandler, IRateUsNavigationHandler rateUsNavigationHandler,
            IContactUsNavigationHandler contactUsNavigationHandler,
            IFriendsProfileNavigationHandler friendsProfileNavigationHandler,
            ISyncFbFriendsNavigationHandler syncFbFriendsNavigationHandler,
            IVideoAdsNavigationHandler videoAdsNavigationHandler, ICcpaFacade ccpaFacade, 
            ILinkOrLoginCommand linkOrLoginCommand,
            IShowChefHelpFriendsPopupCommand showChefHelpFriendsPopupCommand,
            IShowRequestIdfaTrackingDialogNavigationHandler showRequestIdfaTrackingDialogNavigationHandler,
            IFaceliftOpenNotificationsSettingsNavigationHandler faceliftOpenNotificationsSettingsNavigationHandler,
            IGameLinkDependenciesResolver gameLinkDependenciesResolver, 
            IPvpNavigationHandler pvpNavigationHandler)
        {
            _errorHandler = errorHandler;
            _openPopupHandler = openPopupHandler;
            _cityMapper = cityMapper;
            _albumNavigationHandler = albumNavigationHandler;
            _chefLinkActionHandler = chefLinkActionHandler;
            _piggyNavigationHandler = piggyNavigationHandler;
            _playerTournamentNavigationHandler = playerTournamentNavigationHandler;
            _mapMilestoneNavigationHandler = mapMilestoneNavigationHandler;
            _openMetaChallengeCommand = openMetaChallengeCommand;
            _openQuestsCommand = openQuestsCommand;
            _saveUpGameNavigationHandler = saveUpGameNavigationHandler;
            _dailyBonusNavigationHandler = wheelNavigationHandler;
            _editProfileNavigationHandler = editProfileNavigationHandler;
            _inventoryActionHandler = inventoryActionHandler;
            _rateUsNavigationHandler = rateUsNavigationHandler;
            _contactUsNavigationHandler = contactUsNavigationHandler;
            _friendsProfileNavigationHandler = friendsProfileNavigationHandler;
            _syncFbFriendsNavigationHandler = syncFbFriendsNavigationHandler;
            _videoAdsNavigationHandler = videoAdsNavigationHandler;
            _ccpaFacade = ccpaFacade;
            _linkOrLoginCommand = linkOrLoginCommand;
            _showChefHelpFriendsPopupCommand = showChefHelpFriendsPopupCommand;
            _showRequestIdfaTrackingDialogNavigationHandler = showRequestIdfaTrackingDialogNavigationHandler;
            _faceliftOpenNotificationsSettingsNavigationHandler = faceliftOpenNotificationsSettingsNavigationHandler;
            _gameLinkDependenciesResolver = gameLinkDependenciesResolver;
            _pvpNavigationHandler = pvpNavigationHandler;
        }

        /// <summary>
        /// Used only by the resolver-based flow to log each navigation.
        /// </summary>
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(LinkActionProcessor));

        /// <summary>
        /// viewContext is optional. Some branches fall back to controller.ViewContext, while others
        /// pass the possibly null value straight to their handler. The returned Result is not
        /// invoked here; only event dispatches and whatever the delegated handlers do run before
        /// this method returns.
        /// </summary>
        public LinkActionHandlingResult HandleAction(ControllerBase controller, GameLinkAction action, IViewContext viewContext = null)
        {
            switch (action.Link)
            {
                case LinkType.Lobby:
                    // Destination must parse as an int city id, for example "12". A value such as
                    // "abc" returns NotHandledResult and nothing is dispatched.
                    if (!int.TryParse(action.Destination, out var cityId)) return LinkActionHandlingResult.NotHandledResult;

                    // The event carries the mapped id, not the raw one from the link.
                    var resultCityId = _cityMapper.MapIncomingId(cityId);
                    var showPostcardEvent = new ShowCityPostcardAsyncEvent(resultCityId);
                    // The event is dispatched now, before the caller runs Result; the closure only
                    // waits for the event's result.
                    controller.DispatchBubblingEvent(showPostcardEvent);

                    return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt,
                        () => showPostcardEvent.WaitForResultAsync());

                case LinkType.Popup:
                    // A null or empty destination is not handled. ComponentModel may be null,
                    // which passes a null feature id to OpenPopup.
                    if (string.IsNullOrEmpty(action.Destination)) return LinkActionHandlingResult.NotHandledResult;
                    var featureId = action.ComponentModel?.FeatureId;
                    return _openPopupHandler.OpenPopup(controller, action.Destination, viewContext, featureId);

                case LinkType.Quests:
                    // The quests command runs only when the caller invokes Result.
                    return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt, () =>
                        _openQuestsCommand.ExecuteAsync(controller, viewContext ?? controller.ViewContext));

                case LinkType.Profile:
                    // No work is done for Profile; it returns the shared Interrupt result.
                    return LinkActionHandlingResult.NotAwaitableResult;

                // All four album types go to one handler, which receives the action to tell them
                // apart.
                case LinkType.AlbumMainPage:
                case LinkType.AlbumRules:
                case LinkType.AlbumCrafting:
                case LinkType.AlbumSetPage:
                    return _albumNavigationHandler.NavigateToAlbumPage(controller, action, viewContext);

                // Every chef link type except ChefHelpFriends goes to the chef handler, which
                // receives the whole action.
                case LinkType.ChefRestaurant:
                case LinkType.ChefCategory:
                case LinkType.ChefIngredients:
                case LinkType.ChefGoldenPantry:
                case LinkType.ChefRules:
                case LinkType.ChefDish:
                case LinkType.ChefSpecialDish:
                case LinkType.ChefTiersMap:
                case LinkType.ChefTiersTable:
                case LinkType.ChefLeaderBoard:
                case LinkType.ChefGarden:
                case LinkType.ChefFeatureArea:
                    return _chefLinkActionHandler.Handle(controller, action, viewContext);
                    
                case LinkType.ChefHelpFriends:
                    // Uses controller.ViewContext rather than the viewContext argument, and runs
                    // the popup command in a child context created by ExecuteInChildAsync.
                    return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt,
                    () => controller.ViewContext.ExecuteInChildAsync(vc => 
                        _showChefHelpFriendsPopupCommand.ExecuteAsync(controller, vc)));
                    
                case LinkType.Piggy:
                    return _piggyNavigationHandler.Navigate(controller, action, viewContext);

                case LinkType.PlayerTournament:
                    return _playerTournamentNavigationHandler.Navigate(controller, action, viewContext);

                case LinkType.ElementaryMetaChallenge:
                    // Both meta challenge link types share one helper and differ only in the
                    // MetaChallengeType they pass.
                    return HandleMetaChallengeAction(MetaChallengeType.Elementary, controller, action);

                case LinkType.DiceMetaChallenge:
                    return HandleMetaChallengeAction(MetaChallengeType.Dice, controller, action);

                case LinkType.SaveUpGame:
                    // The controller's StopToken is passed so navigation can be cancelled along
                    // with the controller.
                    return _saveUpGameNavigationHandler.Navigate(controller, action, viewContext, controller.StopToken);

                case LinkType.OneConnect:
                    return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt,
                        () =>
                        {
                            // Execute is called synchronously and the closure returns a completed
                            // task, so awaiting Result doesn't wait for any asynchronous login
                            // work. ComponentModel is dereferenced without a null check, so a
                            // OneConnect action without one throws when Result runs.
                            _linkOrLoginCommand.Execute(LoginMode.OneConnect, LoginData.CreateFeaturedSystem(action.ComponentModel.FeatureId), nameof(LinkActionProcessor));
                            return Task.CompletedTask;
                        });

                case LinkType.MapMilestone:
                case LinkType.MapMilestoneInfo:
                    return _mapMilestoneNavigationHandler.Navigate(controller, action, viewContext);

                case LinkType.DailyBonus:
                    return _dailyBonusNavigationHandler.Navigate(controller, action);

                case LinkType.EditProfile:
                    // EditProfile and InventoryPostcards pass null instead of the viewContext
                    // argument.
                    return _editProfileNavigationHandler.Navigate(controller, null);

                case LinkType.InventoryPostcards:
                    return _inventoryActionHandler.NavigateToPostcards(controller, null);

                case LinkType.RateUs:
                    return _rateUsNavigationHandler.Navigate();

                case LinkType.ContactUs:
                    return _contactUsNavigationHandler.Navigate(viewContext ?? controller.ViewContext, controller.StopToken);

                case LinkType.FriendsCenter:
                    // The constructor argument false is the only difference from the
                    // FriendsRequests case below, which passes true; both dispatch at once and
                    // wait on the event.
                    var openFriendsCenterEvent = new OpenFriendsCenterAsyncEvent(false);
                    controller.DispatchBubblingEvent(openFriendsCenterEvent);

                    return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt,
                        () => openFriendsCenterEvent.WaitForResultAsync());

                case LinkType.FriendsRequests:
                    var openFriendsRequestsEvent = new OpenFriendsCenterAsyncEvent(true);
                    controller.DispatchBubblingEvent(openFriendsRequestsEvent);

                    return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt,
                        () => openFriendsRequestsEvent.WaitForResultAsync());

                case LinkType.FriendsProfile:
                    return _friendsProfileNavigationHandler.Navigate(controller, action, viewContext ?? controller.ViewContext);

                case LinkType.SyncAllFbFriends:
                    return _syncFbFriendsNavigationHandler.Navigate(controller, viewContext ?? controller.ViewContext);
                    
                case LinkType.VideoAds:
                    return _videoAdsNavigationHandler.Navigate(controller, action);
                    
                case LinkType.CcpaPrivacyPolicy:
                    // The CCPA popup opens only when Result is invoked, and it can be cancelled
                    // through the controller's StopToken.
                    return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt,
                        () => _ccpaFacade.OpenCcpaPrivacyPolicyAcceptancePopupAsync(controller, controller.StopToken));
                
                case LinkType.ShowRequestIdfaTrackingDialog:
                    return _showRequestIdfaTrackingDialogNavigationHandler.Navigate(controller.StopToken);
                
                case LinkType.OpenNotificationsSettings:
                    return _faceliftOpenNotificationsSettingsNavigationHandler.Navigate(controller);

                case LinkType.Pvp:
                    return _pvpNavigationHandler.Navigate(controller, action, viewContext, controller.StopToken);

                // Every link type without its own case reaches the resolver-based flow, with the
                // view context falling back to the controller's.
                default:
                    var token = controller.StopToken;
                    return HandleActionNewFlow(controller, action, viewContext ?? controller.ViewContext, token);
            }
        }

        /// <summary>
        /// Destination must parse as an int meta challenge id, otherwise NotHandledResult is
        /// returned. The open command runs later with DeepLink as the source and a null last
        /// argument.
        /// </summary>
        private LinkActionHandlingResult HandleMetaChallengeAction(MetaChallengeType metaChallengeType,
            ControllerBase controller, GameLinkAction action)
        {
            if (!int.TryParse(action.Destination, out var metaChallengeId))
            {
                return LinkActionHandlingResult.NotHandledResult;
            }
            
            return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Interrupt,
                () =>
                    _openMetaChallengeCommand.ExecuteAsync(controller, metaChallengeId, metaChallengeType,
                        OpenMetaChallengeSource.DeepLink, null));
        }

        /// <summary>
        /// A cancelled navigator resolution returns NotHandledResult without reporting an error.
        /// The resolver call sits outside the try, so an exception from it reaches HandleAction's
        /// caller.
        /// </summary>
        private LinkActionHandlingResult HandleActionNewFlow(ControllerBase controller, GameLinkAction action, IViewContext viewContext, CancellationToken token)
        {
            var rawLink = action.RawLink;
            var navigatorResult = _gameLinkDependenciesResolver.ResolveNavigatorByGameLink(rawLink);
            if (navigatorResult.IsCancelled)
            {
                return LinkActionHandlingResult.NotHandledResult;
            }

            try
            {
                Log.Info("Navigate to " + rawLink);
                var gameLinkContext = new GameLinkContext(controller, viewContext);
                // Navigate runs synchronously inside the try, so exceptions it throws while
                // building the result are caught below. Exceptions from the returned Result task
                // show up later at the caller, outside this try.
                var linkActionHandlingResult = navigatorResult.Result.Navigate(rawLink, action.Data, gameLinkContext, token);

                // A navigator can return an ErrorContext instead of throwing. It is reported, but
                // the result is still returned so its popup behaviour is applied.
                if (linkActionHandlingResult.ErrorContext != null)
                {
                    ReportNavigationError(rawLink, errorContext: linkActionHandlingResult.ErrorContext);
                }

                return linkActionHandlingResult;
            }
            catch (Exception e)
            {
                // The exception is reported and replaced by NotHandledResult, so a failure while
                // creating the context or navigating doesn't reach the caller.
                ReportNavigationError(rawLink, e);
                return LinkActionHandlingResult.NotHandledResult;
            }
        }

        /// <summary>
        /// Both error paths use the same error code and message. The exception path sets only
        /// exception, and the error-context path sets only errorContext.
        /// </summary>
        private void ReportNavigationError(
            string rawLink,
            Exception exception = null, 
            LinkActionErrorContext errorContext = null)
        {
            // For a raw link "abc" the message is "Cannot navigate to GameLink 'abc'."
            var errorMessage = $"Cannot navigate to GameLink '{rawLink}'.";
            var reportableError = new ErrorHandling.ErrorReporter.ReportableError(Errors.GameLinksCannotNavigateError, errorMessage, exception)
                {ErrorContext = errorContext};
            _errorHandler.Handle(reportableError);
        }
    }
}
