/*
 * Places the friends-center button on the map canvas and keeps its badge and online-friends count
 * in step with an aggregated indication provider. It also opens the friends center on click and
 * runs a join-a-friend tooltip as a step of the map lobby flow. OnInitialize creates the button
 * and registers the tooltip step. OnStart attaches the button and its subscriptions, and OnStop
 * detaches them again. The _newButtonActive flag, set when a "new" label is shown, stops
 * SetNotifications from replacing that label until an UpdateMenuButtonIndicationEvent clears it.
 * The tooltip step does anything only after a JoinTooltipAvailable message has set
 * _needToTriggerJoinToFriendTooltip.
 */
namespace BB.App.Panels.Side
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.App.Map.FlowBuilder;
    using BB.App.Panels.Side.Friends.FriendsCenter;
    using BB.App.Panels.Side.Views;
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.Bsn;
    using BB.Features.Bsn.Invitations;
    using BB.Features.Bsn.Nfc;
    using BB.Features.Bsn.Nfc.Views;
    using BB.Features.City;
    using BB.Features.City.Models;
    using BB.Features.SocialNetwork.Friends.Analytics;
    using BB.Features.SocialNetwork.Friends.Communication;
    using BB.Features.SocialNetwork.Friends.Communication.Models;
    using BB.Features.SocialNetwork.Friends.Events;
    using BB.Features.Events.SidePanelEvents;
    using BB.MonosyneExt;
    using BB.Utils;
    using Monosyne.Scene.V3.Widgets;

    public class MapFriendsPanelController : ControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IOpenFriendsCenterCommand _openFriendsCenterCommand;
        private readonly IBingoSocialRelationsAnalytics _bingoSocialRelationsAnalytics;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly IInvitationsCountRepository _invitationsCountRepository;
        private readonly INewFriendCenterAggregatedIndicationProvider _aggregatedIndicationProvider;
        private readonly IMapLobbyFlowBuilder _mapLobbyFlowBuilder;
        private readonly INewFriendsCenterViewsFactory _newFriendsCenterViewsFactory;
        private readonly ISocialNetworkFriendsCommunicationService _socialNetworkFriendsCommunicationService;
        private readonly ICitiesRepository _citiesRepository;
        private readonly INewFriendsCenterMessagesCommunicationService _newFriendsCenterMessagesCommunicationService;
        /// <summary>
        /// Created once in OnInitialize and disposed in OnDispose; OnStart and OnStop only add it
        /// to and remove it from the canvas.
        /// </summary>
        private IOpenNewFriendsCenterButtonView _openFriendPanelButton;
        /// <summary>
        /// True while the button shows the new-feature label. While it is set, SetNotifications
        /// leaves the indication alone and click analytics report the labelled variants. Only the
        /// UpdateMenuButtonIndicationEvent case in HandleEvent resets it.
        /// </summary>
        private bool _newButtonActive;
        /// <summary>
        /// Set by the JoinTooltipAvailable message and cleared only after the tooltip was shown
        /// without cancellation, so the flow step does nothing until a message arrives.
        /// </summary>
        private bool _needToTriggerJoinToFriendTooltip;

        public MapFriendsPanelController(IUiFactory uiFactory,
            IOverlayFactory overlayFactory,
            IOpenFriendsCenterCommand openFriendsCenterCommand,
            IBingoSocialRelationsAnalytics bingoSocialRelationsAnalytics,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            IInvitationsCountRepository invitationsCountRepository,
            INewFriendCenterAggregatedIndicationProvider aggregatedIndicationProvider,
            IMapLobbyFlowBuilder mapLobbyFlowBuilder,
            INewFriendsCenterViewsFactory newFriendsCenterViewsFactory,
            ISocialNetworkFriendsCommunicationService socialNetworkFriendsCommunicationService,
            ICitiesRepository citiesRepository,
            INewFriendsCenterMessagesCommunicationService newFriendsCenterMessagesCommunicationService)
        {
            _uiFactory = uiFactory;
            _overlayFactory = overlayFactory;
            _openFriendsCenterCommand = openFriendsCenterCommand;
            _bingoSocialRelationsAnalytics = bingoSocialRelationsAnalytics;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _invitationsCountRepository = invitationsCountRepository;
            _aggregatedIndicationProvider = aggregatedIndicationProvider;
            _mapLobbyFlowBuilder = mapLobbyFlowBuilder;
            _newFriendsCenterViewsFactory = newFriendsCenterViewsFactory;
            _socialNetworkFriendsCommunicationService = socialNetworkFriendsCommunicationService;
            _citiesRepository = citiesRepository;
            _newFriendsCenterMessagesCommunicationService = newFriendsCenterMessagesCommunicationService;
        }

        protected override void OnInitialize()
        {
            _openFriendPanelButton = _uiFactory.Create<IOpenNewFriendsCenterButtonView>(true);

            // Registers the tooltip as a map lobby flow step at its own priority. The flow builder
            // later calls ShowJoinToFriendTooltipAsync with its own token, which that method links
            // with StopToken.
            _mapLobbyFlowBuilder.MapFlowBuilder.WithTask(ShowJoinToFriendTooltipAsync, MapLobbyFlowStepPriority.ShowJoinToFriendTooltip);
        }

        protected override async void OnStart()
        {
            _openFriendPanelButton.Clicked += OpenFriendPanelButtonOnClicked;
            // This message sets the tooltip flag; ShowJoinToFriendTooltipAsync calls Clear on the
            // same source once the tooltip has been viewed.
            _newFriendsCenterMessagesCommunicationService.JoinTooltipAvailable.SubscribeWithReplay(SetTooltipIsAvailableToShow);

            Canvas.AddChildAsLast(_openFriendPanelButton);

            // The badge, online count and tutorial labels are wired only when the relations
            // feature is active; otherwise the button is shown with no indications.
            if (_bingoSocialNetworkSettings.IsRelationsFeatureActive)
            {
                // SetupTutorial runs before the provider handlers are attached, so any "new" label
                // it sets is already guarded by _newButtonActive when SetNotifications is first
                // called.
                SetupTutorial();
                _aggregatedIndicationProvider.NotificationChanged += SetNotifications;
                _aggregatedIndicationProvider.FriendsOnlineCountChanged += SetOnlineFriendAmount;
                // Handlers are attached before InitializeAsync, so any change the provider raises
                // during initialization already reaches the button. StopToken ends the wait if the
                // controller stops.
                await _aggregatedIndicationProvider.InitializeAsync(ViewContext, StopToken);
            }
        }

        protected override void OnStop()
        {
            // Undoes each OnStart subscription. Removing the provider handlers still works when
            // the relations feature was off and they were never added, because removing an absent
            // delegate does nothing in C#.
            _newFriendsCenterMessagesCommunicationService.JoinTooltipAvailable.Unsubscribe(SetTooltipIsAvailableToShow);
            Canvas.RemoveChild(_openFriendPanelButton);
            _aggregatedIndicationProvider.NotificationChanged -= SetNotifications;
            _openFriendPanelButton.Clicked -= OpenFriendPanelButtonOnClicked;
            _aggregatedIndicationProvider.FriendsOnlineCountChanged -= SetOnlineFriendAmount;
        }

        protected override void OnDispose()
        {
            // The injected provider is disposed here together with the button, so it must not be
            // shared with anything that outlives this controller.
            _openFriendPanelButton.Dispose();
            _aggregatedIndicationProvider.Dispose();
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                // The hide and show events only toggle the button's visibility and then fall
                // through to the base handler, so they are not consumed here.
                case HideMenuButtonEvent _:
                    _openFriendPanelButton.Hidden = true;
                    break;

                case ShowMenuButtonEvent _:
                    _openFriendPanelButton.Hidden = false;
                    break;
                // Clears the "new" label guard, re-applies the provider's badge state and consumes
                // the event.
                case UpdateMenuButtonIndicationEvent _:
                    _newButtonActive = false;
                    SetNotifications();

                    return true;
            }

            return base.HandleEvent(e);
        }

        private async void OpenFriendPanelButtonOnClicked()
        {
            // An invisible overlay over the button's content is held for the whole click handling,
            // including the awaited command. The using block releases it even if the command
            // throws.
            using (_overlayFactory.Show(_openFriendPanelButton.Content, OverlaySettings.InvisibleOverlay))
            {
                // Analytics are sent before the command runs, while _newButtonActive still
                // reflects the label shown at click time.
                InstrumentFriendPanelButtonClick();
                // The command takes a task for a target node. Here that task is already completed
                // with the "gifts" button, which is looked up on the canvas parent at click time.
                TaskCompletionSource<AbstractButtonNode> nodeTaskCompletionSource = new TaskCompletionSource<AbstractButtonNode>();
                nodeTaskCompletionSource.TrySetResult(Canvas.Parent.FindByIdAndVerify<AbstractButtonNode>("gifts"));

                await _openFriendsCenterCommand.ExecuteAsync(this, false, ViewContext, nodeTaskCompletionSource.Task);

                // The controller may have been stopped or disposed while the command was awaited,
                // so the badge is refreshed only while it is still alive.
                if (this.IsControllerAlive)
                {
                    SetNotifications();
                }
            }
        }

        /// <summary>
        /// Shows the new-requests badge when the provider reports a notification and hides it
        /// otherwise. It does nothing while the "new" label is active, so the label is not
        /// overwritten.
        /// </summary>
        private void SetNotifications()
        {
            if (_newButtonActive)
            {
                return;
            }

            if (_aggregatedIndicationProvider.HasNotification)
            {
                _openFriendPanelButton.ShowNewRequestsIndication();
            }
            else
            {
                _openFriendPanelButton.HideIndication();
            }
        }

        private void SetOnlineFriendAmount(int amount)
        {
            _openFriendPanelButton.SetOnlineFriendsAmount(amount);
        }

        private void SetupTutorial()
        {
            // Any of the three friend-center tutorial flags shows the "new" label only if the user
            // is also new to the friend center. The search tutorial flag shows it on its own, so
            // both branches can run and send both impressions.
            if (_bingoSocialNetworkSettings.IsFriendCenterTutorialAvailable || _bingoSocialNetworkSettings.IsNewFriendCenterTutorialAvailable || _bingoSocialNetworkSettings.IsNewFriendCenterExistingUserTutorialAvailable)
            {
                if (_bingoSocialNetworkSettings.IsUserNewToFriendCenter)
                {
                    SetupFriendCenterButton();
                    _bingoSocialRelationsAnalytics.SendLabelNewShownImpression();
                }
            }

            if (_bingoSocialNetworkSettings.IsSearchFriendsTutorialAvailable)
            {
                SetupFriendCenterButton();
                _bingoSocialRelationsAnalytics.SendLabelNewShownFromSearchTutorialImpression();
            }
        }

        /// <summary>
        /// Picks the click event. With the label shown, it sends the labelled-button event if that
        /// setting is on, otherwise the search-tutorial variant if available, and otherwise
        /// nothing. Without the label, it sends the plain click event with the current
        /// new-invitations count.
        /// </summary>
        private void InstrumentFriendPanelButtonClick()
        {
            if (_newButtonActive)
            {
                if (_bingoSocialNetworkSettings.IsFriendsCenterButtonWithLabelNew)
                {
                    _bingoSocialRelationsAnalytics.OpenFriendsCenterButtonWithLabelNewClicked();
                }
                else if (_bingoSocialNetworkSettings.IsSearchFriendsTutorialAvailable)
                {
                    _bingoSocialRelationsAnalytics.OpenFriendsCenterButtonWithLabelNewForSearchTutorialClicked();
                }
            }
            else
            {
                _bingoSocialRelationsAnalytics.OpenFriendsCenterButtonClicked(_invitationsCountRepository.Count.NewInvitations);
            }
        }

        private void SetupFriendCenterButton()
        {
            _openFriendPanelButton.ShowNewFeatureIndication();
            _newButtonActive = true;
        }

        /// <summary>
        /// Fetches the join data, builds the tooltip view, fills it with the friend model and city
        /// name, and shows it at the button's placeholder. It then clears the trigger and reports
        /// the tooltip as viewed through the communication service.
        /// </summary>
        private async Task ShowJoinToFriendTooltipAsync(MapLobbyFlowContext context, CancellationToken token)
        {
            // Skips when no JoinTooltipAvailable message has arrived or when the button is not
            // attached to a parent, for example after OnStop removed it.
            if (!_needToTriggerJoinToFriendTooltip ||
                !_openFriendPanelButton.HasParent())
            {
                return;
            }

            // Linking StopToken with the flow's token lets either the controller stopping or the
            // flow cancelling abort every await below; the source is disposed when the block ends.
            using (CancellationTokenSource linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken, token))
            {
                CancellationToken linkedToken = linkedTokenSource.Token;

                Core.OperationResult<FriendsCenterMapJoinFriendModel> result = await _socialNetworkFriendsCommunicationService.GetFriendsCenterMapJoinDataAsync(linkedToken);

                // Both the result's cancelled flag and the linked token are checked, because a
                // call can complete normally after cancellation was requested.
                if (result.IsCancelled || linkedToken.IsCancellationRequested)
                {
                    return;
                }

                FriendsCenterMapJoinFriendModel friendModel = result.Result;
                Core.OperationResult<INewFriendsCenterJoinFriendTooltip> tooltipCreationTask = await _newFriendsCenterViewsFactory.CreateJoinToFriendsTooltipAsync(linkedToken);

                if (tooltipCreationTask.IsCancelled || linkedToken.IsCancellationRequested)
                {
                    // A tooltip view that finished creating just as cancellation arrived is
                    // disposed here instead of being left alive.
                    tooltipCreationTask.DisposeIfCompleted();
                    return;
                }

                INewFriendsCenterJoinFriendTooltip tooltipView = tooltipCreationTask.Result;
                // The friend's join city id is resolved to a city model, whose name is shown in
                // the tooltip.
                CityModel cityModel = _citiesRepository.Get(friendModel.JoinCityId);

                tooltipView.SetupView(friendModel, cityModel.Name);
                _bingoSocialRelationsAnalytics.JoinYourFriendTooltipImpression();
                // The flow step does not finish until the tooltip's show-and-wait completes.
                await tooltipView.ShowAndWaitAsync(_openFriendPanelButton.JoinTooltipPlaceholder);

                if (linkedToken.IsCancellationRequested)
                {
                    return;
                }

                // The trigger and the message source are cleared only after an uncancelled
                // showing, so a cancelled attempt leaves the tooltip pending for the next flow
                // run.
                _needToTriggerJoinToFriendTooltip = false;
                _newFriendsCenterMessagesCommunicationService.JoinTooltipAvailable.Clear();

                await _socialNetworkFriendsCommunicationService.SendMapJoinTooltipViewedAsync(linkedToken);
            }
        }

        private void SetTooltipIsAvailableToShow()
        {
            _needToTriggerJoinToFriendTooltip = true;
        }
    }
}
