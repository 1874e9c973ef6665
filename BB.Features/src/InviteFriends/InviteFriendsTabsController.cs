/*
 * Drives the invite friends popup as a multi-tab controller. It creates the popup, wires its
 * events, chooses which tabs are available from social network settings and the login platform,
 * and shows the popup until it closes. Each tab key maps to a child controller (invite, rally,
 * search) that receives the same popup instance. A no-permissions popup result fires the featured
 * triggering system before the controller completes with Unit.Nothing. It also reports an
 * impression event when the popup appears and sends analytics for the search send-invite button.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Controllers.MultiTab;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Bsn;
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.InviteFriends.Views;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.UI.ShowingBehavior;
using Core.Utils;
using Monosyne;
using Core;

namespace BB.Features.InviteFriends
{
    public class InviteFriendsTabsController : MultiTabControllerWithResultBase<InvitePopupTab>
    {
        /// <summary>
        /// Source is sent with the impression analytics event, and InitialTab is the tab activated
        /// first.
        /// </summary>
        public sealed class Parameters
        {
            public readonly string Source;
            public readonly InvitePopupTab InitialTab;
            public Parameters(string source, InvitePopupTab initialTab)
            {
                Source = source;
                InitialTab = initialTab;
            }
        }

        readonly IUiFactory _uiFactory;
        readonly IControllerFactory _controllerFactory;
        readonly IShowPopupCommand _showPopupCommand;
        readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        readonly IGameInstrumentationFacade _gameInstrumentationFacade;
        readonly IBingoSocialRelationsAnalytics _bingoSocialRelationsAnalytics;
        readonly Parameters _parameters;
        readonly AuthenticatedSession _authenticatedSession;
        /// <summary>
        /// Created in OnInitialize, disposed and cleared in OnDisposeInternal, and passed to every
        /// tab controller.
        /// </summary>
        IInviteFriendsPopup _popup;

        public InviteFriendsTabsController(
            IControllerFactory controllerFactory,
            IUiFactory uiFactory,
            IShowPopupCommand showPopupCommand,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IGameInstrumentationFacade gameInstrumentationFacade,
            IBingoSocialRelationsAnalytics bingoSocialRelationsAnalytics,
            Parameters parameters,
            AuthenticatedSession authenticatedSession)
            : base(new InviteFriendsTabConfigurationProvider())
        {
            _controllerFactory = controllerFactory;
            _uiFactory = uiFactory;
            _showPopupCommand = showPopupCommand;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _gameInstrumentationFacade = gameInstrumentationFacade;
            _bingoSocialRelationsAnalytics = bingoSocialRelationsAnalytics;
            _parameters = parameters;
            _authenticatedSession = authenticatedSession;
        }
        
        protected override void OnInitialize()
        {
            _popup = _uiFactory.Create<IInviteFriendsPopup>(true);
            _popup.SetSelectAll(false);
        }

        protected override async void OnStart()
        {
            _popup.TabChanged += OnTabChanged;
            _popup.SearchSendInviteButtonClicked += OnSearchSendInviteButtonClicked;
            _popup.Appeared += OnAppeared;
            
            // The active tab is set on the popup before SetupInitialPopup activates the matching
            // controller, so the view and the controller agree from the start.
            _popup.ActiveInvitePopupTab = _parameters.InitialTab;
            SetupInitialPopup();

            OperationResult<InviteFriendsPopupResult> popupResult =
                await _showPopupCommand.ShowPopupAsync(this,
                    _popup,
                    ShowingBehaviors.DefaultNoTapOutside);

            // The controller may be stopped while the popup is open, and returning here avoids
            // completing it afterwards.
            if (IsControllerDead)
                return;

            // Only a completed popup result is handled. In any other case the controller completes
            // directly.
            if (popupResult.IsCompleted)
            {
                await HandlePopupResultAsync(popupResult.Result);

                if (IsControllerDead)
                    return;
            }

            // Completes with no value whatever the popup result was. The result only decides the
            // trigger above.
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            // Detaching these handlers means the popup no longer calls into a stopped controller.
            _popup.TabChanged -= OnTabChanged;
            _popup.Appeared -= OnAppeared;
            _popup.SearchSendInviteButtonClicked -= OnSearchSendInviteButtonClicked;
        }

        /// <summary>
        /// Builds the child controller for a tab key, passing the shared popup and this
        /// controller's view context. An unknown key throws ArgumentOutOfRangeException.
        /// </summary>
        protected override IControllerBuilder GetControllerBuilder(InvitePopupTab popupTabKey, bool isInitial)
        {
            switch (popupTabKey)
            {
                case InvitePopupTab.InviteFriendsTab:
                    var inviteTabControllerParameters = new InviteTabController.Parameters(_popup);
                    return _controllerFactory.CreateEx<InviteTabController, InviteTabController.Parameters>(
                        inviteTabControllerParameters, null).WithContext(ViewContext);

                case InvitePopupTab.RallyFriendsTab:
                    var nfcFriendsTabControllerParameters = new RallyTabController.Parameters(_popup);
                    return _controllerFactory.CreateEx<RallyTabController, RallyTabController.Parameters>(
                            nfcFriendsTabControllerParameters, null)
                        .WithContext(ViewContext);

                case InvitePopupTab.SearchFriendsTab:
                    var searchTabControllerParameters = new SearchTabController.Parameters(_popup);
                    return _controllerFactory.CreateEx<SearchTabController, SearchTabController.Parameters>(
                            searchTabControllerParameters, null)
                        .WithContext(ViewContext);

                default:
                    throw new ArgumentOutOfRangeException(nameof(popupTabKey), popupTabKey, null);
            }
        }

        protected override void OnDisposeInternal()
        {
            _popup.Dispose();
            _popup = null;
        }

        /// <summary>
        /// This is async void because it is an event handler. It updates the popup's active tab
        /// before activating that tab's controller, and the search send-invite handler reuses it.
        /// </summary>
        async void OnTabChanged(InvitePopupTab popupTab)
        {
            _popup.ActiveInvitePopupTab = popupTab;
            await ActivateTabAsync(popupTab);
        }

        Task HandlePopupResultAsync(InviteFriendsPopupResult result)
        {
            switch (result)
            {
                // The invite tab closes the popup with this result when the app-request permission
                // is denied. The no-friends-permission trigger then runs, and completion waits for
                // it.
                case InviteFriendsPopupResult.NoPermissionsErrorOccurred:
                    return _featuredTriggeringSystem.TriggerAsync(
                        PredefinedTriggeringParams.NoFriendsPermission,
                        this);

                // Every other result needs no follow-up, so an already completed task is returned.
                default:
                    return TaskUtils.CompletedTask;
            }
        }

        void SetupInitialPopup()
        {
            ActivateInitialTab(_parameters.InitialTab);

            // Disables the search tab when the relations feature is off.
            if (!_bingoSocialNetworkSettings.IsRelationsFeatureActive)
            {
                _popup.DisableSearchTab();
            }
            
            // The rally tab stays only for Facebook logins with Facebook features enabled. The
            // flag passed tells the popup whether the hiding comes from disabled Facebook features
            // rather than from the platform.
            if (_authenticatedSession.Platform != Platform.Facebook || _bingoSocialNetworkSettings.IsFacebookFeaturesDisabled)
            {
                _popup.HideRallyTab(_bingoSocialNetworkSettings.IsFacebookFeaturesDisabled);    
            }
        }
        
        void OnAppeared()
        {
            // The impression event carries the Source parameter given at construction.
            _gameInstrumentationFacade.SendCustomEvent("blitz_friend_invite_impression", _parameters.Source);
        }
        
        void OnSearchSendInviteButtonClicked()
        {
            _bingoSocialRelationsAnalytics.SendNotificationSendInviteClicked();
            
            // After the analytics call, the popup switches to the invite tab through the normal
            // tab-change path.
            OnTabChanged(InvitePopupTab.InviteFriendsTab);
        }
    }
}
