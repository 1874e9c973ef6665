/*
 * Runs the team chat screen: it loads the team's message history, turns each message into a row
 * model for the chat table, and then keeps the table current from live pushes, history refresh
 * events and the user's own sends. Rows are collected in _messagesToScreen and handed to the data
 * model in one batch. Read positions gather per channel in _lastSeenChanelMessages until
 * UpdateStatsMessagesAsync reports them. OnInitialize must run before OnStart, which uses the view
 * and collections it creates, and OnStop removes every subscription OnStart adds. The gift-request
 * button follows the request timer and a locally tracked member count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Teams.Chat.Communication;
using BB.Features.Teams.Chat.Models;
using BB.Features.Teams.Chat.Views;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.CommonModules.MemberTooltip;
using BB.Features.Teams.CommonModules.MemberTooltip.Models;
using BB.Features.Teams.CommonModules.MemberTooltip.Views;
using BB.Features.Utils;
using BB.Utils;
using Core;
using Ioc;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Glyph;
using Monosyne.Input;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.Chat {
    
    internal class TeamChatController : ControllerBase {

        private readonly ITeamChatViewFactory _viewFactory;
        private readonly string _userId;
        private readonly ITeamChatCommunicationService _chatCommunicationService;
        private readonly ITeamChatMessagingService _chatMessagingService;
        private readonly Parameters _parameters;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ITeamsDataConverter _teamsDataConverter;
        private readonly ITeamsEventProducer _teamsEventProducer;
        private readonly ITeamsAnalytics _teamsAnalytics;
        private readonly ITeamChatHistoryInfoProvider _historyInfoProvider;
        private readonly ITeamsSettings _teamsSettings;

        private TeamChatTableModel _dataModel;
        private ITeamChatView _view;
        /// <summary>
        /// Row models built while one batch of messages is processed; OnMessagesReceived fills it,
        /// hands it to the data model and empties it, so it is empty between batches.
        /// </summary>
        private List<ITeamChatTableTemplateModel> _messagesToScreen;
        /// <summary>
        /// Latest read message per channel, waiting to be reported. Each channel keeps one entry, a
        /// later read replacing the earlier one, and the dictionary is cleared only after the
        /// server accepts the update.
        /// </summary>
        private IDictionary<TeamChatChannelType, TeamChatReadMessageModel> _lastSeenChanelMessages;
        /// <summary>
        /// The new-messages marker most recently queued, kept so CheckJoinedNow can take that same
        /// instance back out of _messagesToScreen.
        /// </summary>
        private TeamChatSystemMessageNewModel _messageNewModel;
        /// <summary>
        /// Starts from the team model and is then changed locally by join and leave system
        /// messages; it feeds the gift-request button rule.
        /// </summary>
        private int _membersCount;

        public TeamChatController(
                                  [NotNull] ITeamChatViewFactory viewFactory,
                                  [NotNull] GameSession session,
                                  [NotNull] ITeamChatCommunicationService chatCommunicationService,
                                  [NotNull] Parameters parameters,
                                  [NotNull] ITeamChatMessagingService chatMessagingService,
                                  [NotNull] ICreateControllerCommand createControllerCommand,
                                  [NotNull] ITeamsDataConverter teamsDataConverter,
                                  [NotNull] ITeamsEventProducer teamsEventProducer,
                                  [NotNull] ITeamsAnalytics teamsAnalytics,
                                  [NotNull] ITeamChatHistoryInfoProvider historyInfoProvider, 
                                  [NotNull] ITeamsSettings teamsSettings) {

            _viewFactory = viewFactory;
            _chatCommunicationService = chatCommunicationService;
            // Read once here and compared with PostedBy and MemberId to tell the user's own
            // messages and joins from other members'.
            _userId = session.UserProfile.UserId;
            _parameters = parameters;
            _chatMessagingService = chatMessagingService;
            _createControllerCommand = createControllerCommand;
            _teamsDataConverter = teamsDataConverter;
            _teamsEventProducer = teamsEventProducer;
            _teamsAnalytics = teamsAnalytics;
            _historyInfoProvider = historyInfoProvider;
            _teamsSettings = teamsSettings;
            _membersCount = _parameters.TeamModel.MembersCount;
        }

        protected override void OnInitialize() {
            _view = _viewFactory.CreateChatView();
            _messagesToScreen = new List<ITeamChatTableTemplateModel>();
            _lastSeenChanelMessages = new Dictionary<TeamChatChannelType, TeamChatReadMessageModel>();
        }

        /// <summary>
        /// Live subscriptions are added only after history has loaded, so history messages are
        /// rendered before any pushed ones. Because this is async void, OnStop can run before the
        /// await resumes, so the later subscriptions are skipped when this start has been stopped.
        /// </summary>
        protected override async void OnStart() {
            InitializeChatModel();
            SetupRequestGiftButton();
            Canvas.AddChild(_view);

            _view.SendClicked += OnSendClicked;
            _view.AvatarButtonClicked += OnMessageClicked;
            _view.RetrySendClicked += OnRetrySendClicked;
            _view.RemoveMessageClicked += OnRemoveMessageClicked;
            _view.RequestTimerFinished += OnRequestTimerFinished;

            _teamsEventProducer.MessagesHistoryUpdate += OnUpdateHistory;
            _teamsEventProducer.SendLastSeenMessages += OnChatMessagesStatusUpdate;

            var stopToken = StopToken;
            await GetMessagesAsync();
            if (stopToken.IsCancellationRequested) {
                return;
            }
            ShowNewMessages();

            _chatMessagingService.MessageReceived.Subscribe(OnMessagesReceived);
            _chatMessagingService.SystemMessageReceived.Subscribe(OnSystemMessageReceived);
            _teamsEventProducer.ShowWelcomeMessage += OnShowWelcomeMessage;
        }

        protected override void OnStop() {
            Canvas.RemoveChild(_view);

            _view.SendClicked -= OnSendClicked;
            _view.AvatarButtonClicked -= OnMessageClicked;
            _view.RetrySendClicked -= OnRetrySendClicked;
            _view.RemoveMessageClicked -= OnRemoveMessageClicked;
            _view.RequestTimerFinished -= OnRequestTimerFinished;

            _teamsEventProducer.MessagesHistoryUpdate -= OnUpdateHistory;
            _teamsEventProducer.SendLastSeenMessages -= OnChatMessagesStatusUpdate;

            _chatMessagingService.MessageReceived.Unsubscribe(OnMessagesReceived);
            _chatMessagingService.SystemMessageReceived.Unsubscribe(OnSystemMessageReceived);
            _teamsEventProducer.ShowWelcomeMessage -= OnShowWelcomeMessage;
        }

        protected override void OnDispose() {
            _view.Dispose();
        }

        private async void OnSendClicked(string message) {
            // The input is cleared before the send is awaited, so the text leaves the box even
            // when the send fails; a failed text then comes back as a not-sent row.
            _view.ClearInputText();
            await SendMessageAsync(message);
        }

        private async void OnRetrySendClicked(TeamChatReplyMessageModel model) {
            // The failed row is removed first; if this retry fails as well, SendMessageAsync adds
            // a new not-sent row with the same message id.
            _dataModel.RemoveItem(model);
            await SendMessageAsync(model.MessageId, model.Message);
        }

        private void OnRemoveMessageClicked(TeamChatReplyMessageModel model) => _dataModel.RemoveItem(model);

        private void OnRequestTimerFinished() => SetupRequestGiftButton();

        private async Task SendMessageAsync(string message) {
            // Each new send gets a fresh GUID as its id, while a retry reuses the id of the first
            // attempt.
            var messageId = Guid.NewGuid().ToString();
            await SendMessageAsync(messageId, message);
        }

        private async Task SendMessageAsync(string messageId, string message) {
            var sendModel = new TeamChatMessageSendModel {
                MessageId = messageId,
                Message = message.Trim()
            };

            var result = await _chatCommunicationService.PostMessageAsync(_parameters.TeamModel.Id, sendModel, StopToken);
            // Checked after each server await so that a controller stopped or disposed in the
            // meantime no longer touches the view or the data model.
            if (IsControllerDead) {
                return;
            }

            if (result.IsCompleted) {
                // A successful send becomes the latest read message of the Communication channel,
                // and all pending read positions are reported straight away.
                var readMessageModel = new TeamChatReadMessageModel(messageId, TeamChatChannelType.Communication);
                MarkMessageAsRead(readMessageModel);
                await UpdateStatsMessagesAsync();
            }
            else {
                ShowMessageIsNotSent(sendModel.MessageId, sendModel.Message);
            }
        }

        private void ShowMessageIsNotSent(string messageId, string message) {
            var notSentModel = new TeamChatReplyMessageModel(messageId, message);
            _dataModel.AddItem(notSentModel);
        }

        private async void OnUpdateHistory() {
            // The table is swapped for an empty model and the whole history is fetched again, so
            // rows shown before the refresh are dropped rather than merged.
            _historyInfoProvider.HasNewMessages = false;
            _dataModel = new TeamChatTableModel();
            _view.SetDataModel(_dataModel);
            await GetMessagesAsync();
            ShowNewMessages();
        }

        private async void OnChatMessagesStatusUpdate() {
            // Nothing is sent when no channel has a pending read position.
            if (!_lastSeenChanelMessages.IsNullOrEmpty()) {
                await UpdateStatsMessagesAsync();
            }
        }

        private async Task UpdateStatsMessagesAsync() {
            var result = await _chatCommunicationService.UpdateMessagesStatsAsync(_parameters.TeamModel.Id, _lastSeenChanelMessages.Values.ToArray(), StopToken);
            if (IsControllerDead) {
                return;
            }

            if (result.IsCompleted) {
                // Pending reads are kept on failure, so the next successful call sends them again
                // together with any newer ones.
                _lastSeenChanelMessages.Clear();
            }
        }

        private void InitializeChatModel() {
            _dataModel = new TeamChatTableModel();
            _view.SetDataModel(_dataModel);
        }

        /// <summary>
        /// Messages are handled in the given order. Unknown types are dropped, while System and any
        /// unlisted type go through the converter. The built rows reach the table in a single
        /// AddItems call.
        /// </summary>
        private void OnMessagesReceived(params TeamChatMessageModel[] messages) {
            foreach (var message in messages) {
                switch(message.MessageType) {
                    case TeamChatMessageType.Unknown:
                        break;
                    case TeamChatMessageType.New:
                        ProcessMessageNew();
                        break;
                    case TeamChatMessageType.Text:
                        ProcessTextMessage(message);
                        break;
                    case TeamChatMessageType.Help:
                        ProcessHelpMessage(message);
                        break;
                    case TeamChatMessageType.System:
                    default:
                        ProcessSystemMessage(message);
                        break;
                }
            }
            _dataModel.AddItems(_messagesToScreen.ToArray());
            _messagesToScreen.Clear();
        }

        private void ProcessMessageNew() {
            // The shared Default instance is queued and remembered, so CheckJoinedNow removes that
            // same object.
            _messageNewModel = TeamChatSystemMessageNewModel.Default;
            _messagesToScreen.Add(_messageNewModel);
        }

        private void ProcessTextMessage(TeamChatMessageModel message) {
            ITeamChatTableTemplateModel view;
            // Own messages become sent rows. Others become received rows, with the name falling
            // back to the poster id when user info or its name is missing. Received rows are
            // marked read unless the loaded history already holds them as read.
            if (message.PostedBy == _userId) {
                view = new TeamChatSentMessageModel(message.MessageId, message.Message, message.PostedAtTsMs, message.UserInfo?.AvatarModel);
            }
            else {
                view = new TeamChatReceivedMessageModel(message.MessageId, message.Message, message.PostedBy, message.PostedAtTsMs, message.UserInfo?.AvatarModel, message.UserInfo?.Name ?? message.PostedBy);
                if (!_historyInfoProvider.ContainsAsRead(message.MessageId)) {
                    MarkMessageAsRead(new TeamChatReadMessageModel(message.MessageId, message.Channel));
                }
            }

            _messagesToScreen.Add(view);
        }

        private void ProcessHelpMessage(TeamChatMessageModel message) {
            var giftRequestModel = new TeamChatGiftRequestMessageModel(message.GiftHelpUsers, message.PostedAtTsMs);
            _messagesToScreen.Add(giftRequestModel);
        }

        private void ProcessSystemMessage(TeamChatMessageModel message) {
            // System rows are queued for the batch first, then checked for read tracking and for
            // the user's own join.
            var view = _teamsDataConverter.ToTeamChatSystemMessageModel(message);
            _messagesToScreen.Add(view);
            HandleSystemMessage(view);
        }

        private void OnSystemMessageReceived(TeamChatSystemMessageModelBase message) {
            // Join and LeaveMember actions move the local count by one. Any member action
            // refreshes the gift-request button, because the count decides whether requests are
            // enabled.
            if (message is TeamChatSystemMessageMemberActionModel systemMessage) {
                if (systemMessage.Type == TeamsSystemMessageMemberActionType.Join) {
                    _membersCount++;
                }
                else if(systemMessage.Type == TeamsSystemMessageMemberActionType.LeaveMember) {
                    _membersCount--;
                }
                SetupRequestGiftButton();
            }

            // Live system messages go to the table directly instead of through the batch list.
            _dataModel.AddItem(message);
            HandleSystemMessage(message);
        }

        private void HandleSystemMessage(TeamChatSystemMessageModelBase message) {
            // Messages that the loaded history already holds as read are skipped entirely.
            if (!_historyInfoProvider.ContainsAsRead(message.MessageId)) {
                CheckJoinedNow(message);
                MarkMessageAsRead(new TeamChatReadMessageModel(message.MessageId, GetTeamChatChannelType(message)));
            }
        }

        // Прячем "Сообщения новые" если успешно вступили в команду
        private void CheckJoinedNow(TeamChatSystemMessageModelBase message) {
            if (message is TeamChatSystemMessageMemberActionModel messageMemberAction &&
                messageMemberAction.MemberId == _userId &&
                messageMemberAction.Type == TeamsSystemMessageMemberActionType.Join) {

                // The marker leaves only the batch still being built, and clearing HasNewMessages
                // keeps ShowNewMessages from showing the view's new-messages indicator afterwards.
                _messagesToScreen.Remove(_messageNewModel);
                _historyInfoProvider.HasNewMessages = false;
            }
        }

        private void OnShowWelcomeMessage() {
            _dataModel.AddItem(new TeamChatWelcomeMessageModel(_parameters.TeamModel.Name));
        }
        
        private TeamChatChannelType GetTeamChatChannelType(TeamChatSystemMessageModelBase message) {
            // Becoming team leader is reported on the Common channel; every other system message
            // uses the System channel.
            if (message is TeamChatSystemMessageMemberActionModel messageAction && messageAction.Type == TeamsSystemMessageMemberActionType.BecomeTeamLeader) {
                return TeamChatChannelType.Common;
            }
            return TeamChatChannelType.System;
        }

        private async Task GetMessagesAsync() {
            var messagesResult = await _chatCommunicationService.GetMessagesHistoryAsync(_parameters.TeamModel.Id, StopToken);
            if (IsControllerDead) {
                return;
            }

            if (messagesResult.IsCompleted) {
                // The history is stored on the shared provider first, since HasHistory, the
                // sorting and later ContainsAsRead checks all read from it.
                _historyInfoProvider.MessagesHistoryModel = messagesResult.Result;
                if (_historyInfoProvider.HasHistory) {
                    var messages = _historyInfoProvider.GetSortMessagesWithMessageNew();
                    OnMessagesReceived(messages);
                }
            }
            else {
                // A failed fetch raises a bubbling event for a parent to handle, and no rows are
                // added.
                DispatchBubblingEvent(new TeamsChatServiceUnavailableEvent());
            }
        }

        private void ShowNewMessages() {
            if (_historyInfoProvider.HasNewMessages) {
                _view.ShowMessageNew();
            }
        }

        private void MarkMessageAsRead(TeamChatReadMessageModel readMessageModel) {
            // One entry per channel: reading id A and then id B on Communication leaves only B
            // pending for that channel.
            if (_lastSeenChanelMessages.ContainsKey(readMessageModel.Channel)) {
                _lastSeenChanelMessages[readMessageModel.Channel] = readMessageModel;
                return;
            }

            _lastSeenChanelMessages.Add(readMessageModel.Channel, readMessageModel);
        }

        private async void OnMessageClicked(TeamChatReceivedMessageTemplateView view, TeamChatReceivedMessageModel model) {
            // Admins and other roles report different analytics events for the same click.
            if (_parameters.TeamModel.Role == TeamRole.Admin) {
                _teamsAnalytics.SendTeamInfoAdminMemberInfoClicked();
            }
            else {
                _teamsAnalytics.SendTeamMemberProfileClicked();
            }

            // The view's events stay blocked for the whole scroll and tooltip sequence; the scope
            // ends only after the tooltip controller call completes.
            using (_view.BlockEvents()) {
                await _view.ScrollToAsync(view, StopToken);
                if (StopToken.IsCancellationRequested) {
                    return;
                }

                // The position is read after scrolling, so the tooltip is placed where the row has
                // ended up.
                var templatePosition = _view.GetTemplatePosition(view);
                var tooltipParameters = new TeamMemberTooltipController.Parameters(
                                                                                   _parameters.TeamModel,
                                                                                   view.TooltipPlaceholder,
                                                                                   templatePosition,
                                                                                   model.PostedBy,
                                                                                   isUseSpinner: true
                                                                                  );

                // The tooltip gets its own child view context, which is disposed once the
                // controller call returns.
                using (var childContext = ViewContext.CreateChild()) {
                    await _createControllerCommand.CreateAndAddControllerAsync<TeamMemberTooltipController, TeamMemberTooltipController.Parameters, Unit>(
                        this, tooltipParameters, null, null, childContext, Canvas, null, default, OverlaySettings.InvisibleOverlay);
                }
            }
        }

        private void SetupRequestGiftButton() {
            if (!_teamsSettings.IsGiftsFeatureActive) {
                return;
            }

            // A timer of one second or more shows the countdown, and anything shorter counts as
            // finished. Otherwise the button needs at least RequiredAmountOfHelp + 1 members: with
            // 3 required, 3 members disable it and 4 enable it.
            if (_parameters.GiftRequestInfo.Timer.TotalSeconds >= 1) {
                _view.ShowRequestButtonTimer(_parameters.GiftRequestInfo.Timer);
            }
            else if (_membersCount < _parameters.GiftRequestInfo.RequiredAmountOfHelp + 1) {
                _view.DisableRequestButton();
            }
            else {
                _view.EnableRequestButton();
            }
        }

        /// <summary>
        /// Creation data: TeamModel supplies the team id, name, role and starting member count, and
        /// GiftRequestInfo drives the request button.
        /// </summary>
        public sealed class Parameters {

            public readonly TeamModel TeamModel;
            public readonly TeamGiftRequestInfoModel GiftRequestInfo;

            public Parameters(TeamModel teamModel, TeamGiftRequestInfoModel giftRequestInfo) {

                TeamModel = teamModel;
                GiftRequestInfo = giftRequestInfo;
            }
        }
        
    }
}
