/*
 * Shows a chat tutorial start button over the bingo room and runs the chat tutorial when the
 * player clicks it. When RoomBasisWasActivated arrives, the overlay layout and the chat tutorial
 * view are loaded together. They are attached only if no tutorial is in progress and, during an
 * in-progress round, enough seconds remain on the round timer. A user round starting detaches
 * them, and a finished round summary shows them again under the same checks. A click runs
 * ChatTutorialController as a child controller, and a completed result bubbles
 * ChatTutorialCompletedEvent to parent controllers.
 */
using BB.Assets;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.Tutorial.Chat.Events;
using BB.Bingo.RoomModules.Tutorial.Chat.Views;
using BB.Bingo.RoomModules.Tutorial.Common;
using BB.Commands;
using BB.Controllers;
using BB.Features.BingoGame;
using BB.Features.Resources;
using BB.Features.SocialNetwork.Friends.Analytics;
using BB.Features.Tutorial;
using BB.MonosyneExt;
using BB.UnitOfWork;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Threading.Tasks;
using Monosyne.Scene.V3;
using BB.Features.Resources.Remote.Models;
using BB.Device;

namespace BB.Bingo.RoomModules.Tutorial.Chat
{
    internal class ChatPanelTutorialController : ControllerBase
    {
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ITutorialPathResolver _tutorialPathResolver;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IBingoSession _bingoSession;
        private readonly ITutorialModuleSettings _tutorialModuleSettings;
        private readonly IBingoSocialRelationsAnalytics _bingoSocialRelationsAnalytics;
        private readonly IDeviceInfo _deviceInfo;

        /// <summary>
        /// Both view fields are assigned together only when CreateOverlayAsync completes, and they
        /// are nulled on dispose. Every show, remove and dispose path checks them, so each path is
        /// a no-op before loading or after disposal.
        /// </summary>
        private IOverRoomChatTutorialLayoutView _overRoomLayout;
        private IChatTutorialView _chatTutorialView;

        public ChatPanelTutorialController(IBingoRoomLayoutView bingoRoomLayoutView,
            BingoEventAggregator bingoEventAggregator,
            ICreateResourceCommand createResourceCommand,
            ICreateControllerCommand createControllerCommand,
            ITutorialPathResolver tutorialPathResolver,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IBingoSession bingoSession,
            ITutorialModuleSettings tutorialModuleSettings,
            IBingoSocialRelationsAnalytics bingoSocialRelationsAnalytics,
            IDeviceInfo deviceInfo)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _bingoEventAggregator = bingoEventAggregator;
            _createResourceCommand = createResourceCommand;
            _createControllerCommand = createControllerCommand;
            _tutorialPathResolver = tutorialPathResolver;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bingoSession = bingoSession;
            _tutorialModuleSettings = tutorialModuleSettings;
            _bingoSocialRelationsAnalytics = bingoSocialRelationsAnalytics;
            _deviceInfo = deviceInfo;
        }

        /// <summary>
        /// Looked up by the "chat" id on every access rather than cached.
        /// </summary>
        private ContainerNode ChatPlaceholder => _bingoRoomLayoutView.GetNode<ContainerNode>("chat");
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Paired with the unsubscriptions in OnStop, so stopped controllers stop reacting to
            // round events.
            _bingoEventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Completed.Subscribe(OnRoundSummaryCompleted);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Completed.Unsubscribe(OnRoundSummaryCompleted);
        }

        protected override void OnDispose()
        {
            // Views are detached with Dispose mode only when both were created, so a failed load
            // never touches the placeholders.
            if (_overRoomLayout != null && _chatTutorialView != null)
            {
                _chatTutorialView.StartTutorialButtonClicked -= OnStartButtonClicked;
                ChatPlaceholder.RemoveChild(_chatTutorialView, ComponentRemoveMode.Dispose);
                _bingoRoomLayoutView.OverRoomPlaceholder.RemoveChild(_overRoomLayout, ComponentRemoveMode.Dispose);
            }

            // Clearing the fields makes any later ShowButtonOverlay or RemoveButtonOverlay call
            // return early.
            _overRoomLayout = null;
            _chatTutorialView = null;
            
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Returning true marks the event as handled here; every other event falls through to
            // the base handling.
            if (e is RoomBasisWasActivated)
            {
                HandleRoomBasisWasActivated();   
                return true;
            }

            return base.HandleEvent(e);
        }

        private async void OnStartButtonClicked()
        {
            // Sends the same number 1 that ShowButtonOverlay sends as the button impression,
            // pairing the click with that impression.
            _bingoSocialRelationsAnalytics.SendChatTutorialUiAction(1);
            
            _chatTutorialView.SetTutorialState();

            // This list becomes the fade exclusions in ChatTutorialController.OnTutorialStarted.
            // The chat content is always kept out of the fade; the header is kept out only when
            // the layout is not mobile.
            var nodes = new System.Collections.Generic.List<ContainerNode>();

            if (!_deviceInfo.IsMobileLayout())
            {
                nodes.Add(_bingoRoomLayoutView.GetNode<ContainerNode>("header"));
            }

            nodes.Add(_chatTutorialView.Content);

            var parameters = new ChatTutorialController.Parameters(
                nodes, 
                _overRoomLayout.Content,
                _chatTutorialView);

            // Awaits the whole child tutorial. ChatTutorialController cancels itself when a user
            // round starts, so that case ends here with IsCompleted false.
            var result = await _createControllerCommand.CreateAndAddControllerAsync<ChatTutorialController, ChatTutorialController.Parameters, TutorialResult>(this, parameters, null, null, ViewContext);
            
            if (result.IsCompleted)
            {
                // make sure that in case of cancelled tutorial (which is
                // linked to round number), we not puting any marker to
                // round state.
                DispatchBubblingEvent(new ChatTutorialCompletedEvent());
            }
        }

        private async void OnRoundSummaryCompleted()
        {
            // Another tutorial in progress suppresses the button entirely.
            if (_bffModuleInfoProvider.IsTutorialInProgress)
            {
                return;
            }

            // Only during an in-progress round does it wait for the next timer update. For
            // example, with MinSecondsTillRoundStarts of 10 and a reported value of 7, the method
            // returns without showing the button.
            if (_bingoSession.Round.State == BingoRoundState.InProgress)
            {
                // prevent blinking of the button
                if (await GetTimeTillRoundStartsAsync() < _tutorialModuleSettings.MinSecondsTillRoundStarts)
                {
                    return;
                }
            }

            ShowButtonOverlay();
        }

        private void OnUserRoundStarting()
        {
            RemoveButtonOverlay();
        }

        private void ShowButtonOverlay()
        {
            // Does nothing until CreateOverlayAsync has filled both fields.
            if (_chatTutorialView == null || _overRoomLayout == null)
                return;

            _bingoRoomLayoutView.OverRoomPlaceholder.AddChild(_overRoomLayout);
            ChatPlaceholder.AddChildAsLast(_chatTutorialView);
            _chatTutorialView.SetButtonState();
            // The handler is removed again in RemoveButtonOverlay and OnDispose.
            _chatTutorialView.StartTutorialButtonClicked += OnStartButtonClicked;
            _bingoSocialRelationsAnalytics.SendChatTutorialStepStartedImpression(1);
        }

        private void RemoveButtonOverlay()
        {
            if (_bingoRoomLayoutView == null || _chatTutorialView == null)
                return;

            // Unlike OnDispose, no Dispose mode is passed here, and the fields are kept, so the
            // next ShowButtonOverlay re-adds the same view instances.
            _bingoRoomLayoutView.OverRoomPlaceholder.RemoveChild(_overRoomLayout);
            ChatPlaceholder.RemoveChild(_chatTutorialView);
            _chatTutorialView.StartTutorialButtonClicked -= OnStartButtonClicked;
        }

        private async Task CreateOverlayAsync()
        {
            // Both resources load in one call bound to StopToken. The fields are assigned as a
            // tuple only on a completed result, so on failure or cancellation both stay null and
            // the overlay is never shown.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () =>
                    _createResourceCommand.ExecuteAsync<IOverRoomChatTutorialLayoutView>(
                        _tutorialPathResolver.GetChatTutorialOverlayPath(), DownloadSettings.Default, StopToken),
                () => _createResourceCommand.ExecuteAsync<IChatTutorialView>(
                    _tutorialPathResolver.GetChatTutorialViewPath(), DownloadSettings.Default, StopToken), StopToken);

            if (result.IsCompleted)
            {
                (
                    _overRoomLayout,
                    _chatTutorialView) = result.Result;
            }
        }

        private async Task<int> GetTimeTillRoundStartsAsync()
        {
            // Awaits the next RoundTimer.Updated value. A wait that does not complete, such as one
            // cancelled by StopToken, yields 0, which callers compare against
            // MinSecondsTillRoundStarts.
            var awaitResult = await _bingoEventAggregator.Room.BingoRoundStatistic.RoundTimer.Updated
                .WaitSafeAsync(StopToken);
            return awaitResult.IsCompleted ? awaitResult.Result : 0;
        }

        private async void HandleRoomBasisWasActivated()
        {
            await CreateOverlayAsync();

            // The controller may have been stopped or disposed during the load, so the state is
            // checked after each await before touching views.
            if (IsControllerDead)
            {
                return;
            }

            // There are three cases. A tutorial in progress shows nothing; an in-progress round
            // shows the button only if the timer passes the minimum; any other round state shows
            // it at once.
            if (!_bffModuleInfoProvider.IsTutorialInProgress && _bingoSession.Round.State == BingoRoundState.InProgress)
            {
                int timeTillRoundStarts = await GetTimeTillRoundStartsAsync();

                if (IsControllerDead)
                    return;

                if (timeTillRoundStarts >= _tutorialModuleSettings.MinSecondsTillRoundStarts)
                {
                    ShowButtonOverlay();
                }
            }
            else if (!_bffModuleInfoProvider.IsTutorialInProgress)
            {
                ShowButtonOverlay();
            }
        }
    }
}
