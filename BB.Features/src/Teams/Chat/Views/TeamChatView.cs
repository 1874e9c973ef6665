/*
 * Drives the team chat screen: a text input with a send button, a scrolling table of chat rows,
 * and a gift-request button with a countdown timer. Row views are picked by the type of each row
 * model through a data binding. User actions are raised as events for an owner to handle, and
 * nothing is acted on here. The owner must call SetDataModel before any rows appear. It moves the
 * request button among three states with EnableRequestButton, DisableRequestButton and
 * ShowRequestButtonTimer. Each countdown tick rewrites the timer label, and once less than a
 * second remains the countdown stops and RequestTimerFinished is raised.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Teams.Chat.Common.Views;
using BB.Features.Teams.Chat.Models;
using BB.Features.Teams.Common.Views;
using BB.Features.Teams.CommonModules.MemberTooltip.Models;
using BB.Features.User.Avatar;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Glyph;
using Monosyne.Input;
using Monosyne.MVC;
using Monosyne.Renderers;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Teams.Chat.Views
{
    internal class TeamChatView : UiControl, ITeamChatView
    {
        #region Fields

        /// <summary>
        /// These names are passed straight to ToState as the request button's visual states. The
        /// send button also reuses the "up" state when it is enabled.
        /// </summary>
        private const string RequestButtonEnabledState = "up";
        private const string RequestButtonDisabledState = "up2";
        private const string RequestButtonTimerState = "up3";

        /// <summary>
        /// Each event starts with an empty handler, so it can be invoked without a null check.
        /// </summary>
        public event Action<string> SendClicked = a => { };
        public event Action<TeamChatReceivedMessageTemplateView, TeamChatReceivedMessageModel> AvatarButtonClicked = (a, b) => { };
        public event Action<TeamChatReplyMessageModel> RetrySendClicked = a => { };
        public event Action<TeamChatReplyMessageModel> RemoveMessageClicked = a => { };
        public event Action RequestClicked = () => { };
        public event Action RequestTimerFinished = () => { };

        private readonly ContainerNode _tableContainer;

        private readonly TeamChatTableNode _tableNode;
        /// <summary>
        /// Created once in the constructor and disposed in OnDispose.
        /// </summary>
        private readonly TeamChatSentMessageTemplateView _template;
        private readonly TextBlockEditorNode _textEditor;
        private readonly AbstractButtonNode _sendButton;
        private readonly ITeamChatViewFactory _teamChatViewFactory;
        private readonly ScrollTableItemComponent _scrollTableItemComponent;
        private readonly TeamMembersTableComponent _membersTableComponent;
        private readonly TeamChatDataBinding _binding;
        private readonly AbstractButtonNode _requestButton;
        private readonly TooltipComponent _requestTooltipComponent;
        private readonly AbstractTextRendererNode _requestTimerText;
        private readonly Countdown _requestCountdown;
        private readonly AbstractTextRendererNode _inputText;
        private readonly IControlComponentHolder _inputContainer;
        /// <summary>
        /// One shared instance: the binding's factory for the new-message marker returns it every
        /// time, so ShowMessageNew can scroll to that exact view.
        /// </summary>
        private readonly TeamChatSystemMessageNewView _messageNew;
        /// <summary>
        /// Says whether a click counts as disabled in each request state. In the disabled and timer
        /// states a click shows the tooltip instead of raising RequestClicked.
        /// </summary>
        private readonly IReadOnlyDictionary<string, bool> _disableStatesMap;
        /// <summary>
        /// Starts at the enabled state. TryUpdateRequestButtonState compares against it, so a
        /// request for the current state returns early and changes nothing.
        /// </summary>
        private string _requestButtonState;

        #endregion

        public TeamChatView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            AbstractTouchTranslator touchTranslator,
            ITeamChatViewFactory viewFactory,
            InputManager inputManager)
            : base(rootNode, contentManager)
        {
            _teamChatViewFactory = viewFactory;

            var inputArea = rootNode.FindByIdAndVerify<ContainerNode>("bottomPanel");

            _textEditor = rootNode.FindByIdAndVerify<TextBlockEditorNode>("inputMessege");
            // Every text change decides whether the send button is enabled; see OnTextChanged.
            _textEditor.EditableText.TextChanged += OnTextChanged;
            _textEditor.AddSoftInputAlignmentBehavior(_rootNode, inputArea);
            // The soft keyboard offers a Send action, and its End event is turned into a submit in
            // OnEventOccured.
            _textEditor.SoftInputType = SoftInputType.Send;
            _textEditor.ActionButtonType = ActionButtonType.Send;
            // Key and soft-input events from the editor go to OnEventOccured, which handles line
            // moves and submits.
            _textEditor.EventOccured += OnEventOccured;

            _sendButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("sendMessegeBtn");
            _sendButton.Clicked += Submit;
            _sendButton.AddEnterKeyHandler();

            var inputBehavior = new TeamChatHideInputBehavior<VisualBlockCursor, GlyphBlockProvider>(touchTranslator, _textEditor, _sendButton);
            _textEditor.AddOwnership(inputBehavior);

            // Send stays disabled until OnTextChanged sees text that is not blank.
            DisableSendButton();

            _template = viewFactory.CreateTeamChatSentMessageTemplateView();

            _tableContainer = rootNode.FindByIdAndVerify<ContainerNode>("table_container");

            var scrollBarContainer = rootNode.FindByIdAndVerify<ContainerNode>("scroll_bar_container");
            var scrollBar = scrollBarContainer.FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar");
            scrollBar.Style = ScrollBarStyle.Default;
            scrollBar.HideBehavior = new VisibilityScrollBarHideBehavior(scrollBarContainer);

            _messageNew = viewFactory.CreateNewMessageView();
            
            // Maps each row model type to the factory for its view. Received and not-sent rows go
            // through local factories that wire their callbacks into this view's events. The
            // new-message marker always maps to the single _messageNew.
            _binding = new TeamChatDataBinding()
                .AddBind<TeamChatSentMessageModel, TeamChatSentMessageTemplateView>(viewFactory.CreateTeamChatSentMessageTemplateView)
                .AddBind<TeamChatReceivedMessageModel, TeamChatReceivedMessageTemplateView>(CreateReceivedMessageTemplateView)
                .AddBind<TeamChatReplyMessageModel, TeamChatMessageIsNotSentView>(CreateTeamChatMessageIsNotSentView)
                .AddBind<TeamChatSystemMessageMemberActionModel, TeamChatSystemMessageMemberActionView>(viewFactory.CreateTeamChatSystemMessageView)
                .AddBind<TeamChatWelcomeMessageModel, TeamChatWelcomeMessageView>(viewFactory.CreateTeamChatWelcomeMessageView)
                .AddBind<TeamChatSystemMessageNewModel, TeamChatSystemMessageNewView>(() => _messageNew)
                .AddBind<TeamChatGiftRequestMessageModel, TeamGiftRequestMessageView>(viewFactory.CreateTeamChatGiftRequestMessageView);

            // The table renders rows through the binding and drives the scroll bar found above. It
            // gets no data until SetDataModel is called.
            _tableNode = new TeamChatTableNode(Game, rootNode.GetFramePulse(), _binding, _tableContainer, scrollBar);
            _tableContainer.AddChild(_tableNode);

            _scrollTableItemComponent = new ScrollTableItemComponent(_tableNode, rootNode);
            _membersTableComponent = new TeamMembersTableComponent(_tableContainer, _tableNode);

            _requestTimerText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("timer");
            _requestButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("request_btn");
            _requestButton.Clicked += OnRequestButtonClicked;

            var requestTooltip = rootNode.FindByIdAndVerify<ControlNode>("tooltip_request");
            _requestTooltipComponent = new TooltipComponent(inputManager, requestTooltip, requestTooltip, null, null, null, true);

            // Driven by the game's frame pulse. Updated refreshes the timer text and Stopped
            // raises RequestTimerFinished.
            _requestCountdown = new Countdown(_requestTimerText.Game.FramePulse);
            _requestCountdown.Updated += OnRequestCountdownUpdated;
            _requestCountdown.Stopped += OnRequestCountdownStopped;

            // Only these three states are ever set, so the lookup in OnRequestButtonClicked always
            // finds the current state.
            _disableStatesMap = new Dictionary<string, bool>
            {
                {RequestButtonEnabledState, false},
                {RequestButtonDisabledState, true},
                {RequestButtonTimerState, true}
            };
            
            _requestButtonState = RequestButtonEnabledState;
            
            _inputText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("inputFieldTxt");
            // Switched to its "request" state on every request-button state change.
            _inputContainer = rootNode.FindByIdAndVerify<IControlComponentHolder>("input_container");
        }

        /// <summary>
        /// The vertical alignment is reset to centre here, as OnTextChanged does for blank text.
        /// </summary>
        public void ClearInputText()
        {           
            _textEditor.EditableText.Text = string.Empty;
            _inputText.TextRenderer.VerticalAlignment = VAlignment.Center;
        }

        /// <summary>
        /// The binding gets the model before the table, so views exist for its rows. Each call
        /// subscribes the row handlers again and never removes earlier subscriptions.
        /// </summary>
        public void SetDataModel(TeamChatTableModel model)
        {
            _binding.SetDataModel(model);

            _tableNode.DataModel = model;
            _tableNode.DataModel.RowsInserted += OnRowsInserted;
            _tableNode.DataModel.RowsRemoved += OnRowsRemoved;
        }

        /// <summary>
        /// Insertions recompute the padding and scroll to the bottom, so new messages stay in view.
        /// The row and count arguments are not used.
        /// </summary>
        private void OnRowsInserted(int row, int count)
        {
            ChangeContentOffset(_tableNode.ContentHeight, true);
        }

        /// <summary>
        /// Removals recompute the padding but keep the current scroll position.
        /// </summary>
        private void OnRowsRemoved(int row, int count)
        {
            ChangeContentOffset(_tableNode.ContentHeight, false);
        }

        /// <summary>
        /// Content shorter than the viewport is padded at the top so it sits against the bottom
        /// edge. Otherwise the padding is cleared and, when asked, the view scrolls to the end.
        /// Example: a viewport of 600 with content of 400 gives padding 200. Content of 900 gives
        /// padding 0 and an insert scrolls to offset 300.
        /// </summary>
        private void ChangeContentOffset(int contentHeight, bool isScrollDown)
        {
            var viewportHeight = _tableNode.ViewportSize.Height;
            if (contentHeight < viewportHeight)
            {
                var topPadding = viewportHeight - contentHeight;
                _tableNode.SetTopPadding(topPadding);
            }
            else
            {
                _tableNode.SetTopPadding(0);
                if (isScrollDown)
                {
                    var offset = contentHeight - viewportHeight;
                    _tableNode.ScrollTo(new Vector2D(0, offset));
                }
            }
        }

        /// <summary>
        /// Delegates to the scroll component, and the token can cancel the scroll.
        /// </summary>
        public Task ScrollToAsync(IScrollableListComponentElement template, CancellationToken token)
        {
            return _scrollTableItemComponent.ScrollToAsync(template, token);
        }

        /// <summary>
        /// Centres the shared new-message marker on screen, wherever the binding placed it in the
        /// table.
        /// </summary>
        public void ShowMessageNew()
        {
            _scrollTableItemComponent.ShowItemCenteredOnScreen(_messageNew);
        }

        public TeamMemberTooltipTemplatePosition GetTemplatePosition(IScrollableListComponentElement template)
        {
            return _membersTableComponent.GetTemplatePosition(template);
        }

        /// <summary>
        /// Every received-message template is wired to this method, which re-raises the click as
        /// this view's AvatarButtonClicked.
        /// </summary>
        public void OnAvatarButtonClicked(TeamChatReceivedMessageTemplateView view, TeamChatReceivedMessageModel model)
        {
            AvatarButtonClicked(view, model);
        }

        public void EnableRequestButton()
        {
            TryUpdateRequestButtonState(RequestButtonEnabledState);
        }

        /// <summary>
        /// The timer text is set and the countdown started only when the state actually changes.
        /// Calling again while the timer is already showing does not restart it with the new span.
        /// </summary>
        public void ShowRequestButtonTimer(TimeSpan span)
        {
            if (TryUpdateRequestButtonState(RequestButtonTimerState))
            {
                SetTimerText(span);
                _requestCountdown.Start(span);
            }
        }

        public void DisableRequestButton()
        {
            TryUpdateRequestButtonState(RequestButtonDisabledState);
        }

        public void ShowRequestTooltip()
        {
            _requestTooltipComponent.Show();
        }

        /// <summary>
        /// The countdown handlers are removed before the countdown is disposed. _messageNew is
        /// disposed here because this view holds it and hands it to the binding.
        /// </summary>
        protected override void OnDispose()
        {
            _template.Dispose();

            _tableContainer.RemoveChild(_tableNode, ComponentRemoveMode.Deep);

            _messageNew.Dispose();

            _requestCountdown.Updated -= OnRequestCountdownUpdated;
            _requestCountdown.Stopped -= OnRequestCountdownStopped;
            _requestCountdown.Dispose();

            base.OnDispose();
        }

        /// <summary>
        /// Returns false when the state is unchanged. Every real change puts the input container
        /// into "request", sets the button's visual state and hides any open tooltip.
        /// </summary>
        private bool TryUpdateRequestButtonState(string state)
        {
            if (state == _requestButtonState)
            {
                return false;
            }

            _requestButtonState = state;

            _inputContainer.ToState("request");
            _requestButton.ToState(state);

            _requestTooltipComponent.Hide();

            return true;
        }

        /// <summary>
        /// Raised whenever the countdown stops, including the stop SetTimerText issues when less
        /// than a second remains.
        /// </summary>
        private void OnRequestCountdownStopped(TimeSpan span)
        {
            RequestTimerFinished();
        }

        private void OnRequestCountdownUpdated(TimeSpan span)
        {
            SetTimerText(span);
        }

        /// <summary>
        /// For a span of 90 seconds the label gets the formatted text. For a span of 0.5 seconds
        /// the label is left as it is and the countdown is stopped, which ends the timer.
        /// </summary>
        private void SetTimerText(TimeSpan span)
        {
            if (span.TotalSeconds >= 1)
            {
                _requestTimerText.ChangeText(TimeFormatter.ToMajorAndMinorDescriptionString(span, TimeFormatter.Settings.DenyZero));
            }
            else
            {
                _requestCountdown.Stop();
            }
        }

        #region Event processing

        /// <summary>
        /// A key event handled as a line move ends processing. A soft-input End event submits only
        /// when the text is not blank, and blank text is ignored.
        /// </summary>
        private void OnEventOccured(WidgetNode widgetNode, Event e)
        {
            if (e is KeyEvent keyEvent && TryMoveLine(keyEvent))
            {
                return;
            }

            if (e is SoftInputEvent softInputEvent &&
                softInputEvent.State == SoftInputState.End &&
                !string.IsNullOrWhiteSpace(_textEditor.EditableText.Text))
            {
                Submit();
            }
        }

        /// <summary>
        /// Only key-down presses of D-pad up or down move the cursor between lines. Any other key
        /// returns false, so the event goes on to the soft-input check.
        /// </summary>
        private bool TryMoveLine(KeyEvent keyEvent)
        {
            if (keyEvent.State != KeyState.Down)
            {
                return false;
            }

            switch (keyEvent.KeyCode)
            {
                case Keys.DpadUp:
                    _textEditor.VisualCursor.PreviousLine();
                    return true;
                case Keys.DpadDown:
                    _textEditor.VisualCursor.NextLine();
                    return true;
                default:
                    return false;
            }
        }

        #endregion

        #region Submit logic

        /// <summary>
        /// Raises the raw editor text, whitespace included, and does not clear the editor. The
        /// owner calls ClearInputText for that.
        /// </summary>
        private void Submit()
        {
            SendClicked(_textEditor.EditableText.Text);
        }

        /// <summary>
        /// Text made only of whitespace counts as empty, so it disables send and centres the input
        /// text again.
        /// </summary>
        private void OnTextChanged(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                DisableSendButton();
                _inputText.TextRenderer.VerticalAlignment = VAlignment.Center;
            }
            else
            {
                EnableSendButton();
            }
        }

        private void DisableSendButton()
        {
            _sendButton.ToState("disabled");
            _sendButton.WidgetState = WidgetState.Disabled;
        }

        /// <summary>
        /// The enabled send button reuses the "up" state name, the same one as the request button's
        /// enabled state.
        /// </summary>
        private void EnableSendButton()
        {
            _sendButton.WidgetState = WidgetState.Normal;
            _sendButton.ToState(RequestButtonEnabledState);
        }

        #endregion

        #region Template factories

        /// <summary>
        /// Each new received-message row has its avatar click routed to OnAvatarButtonClicked.
        /// </summary>
        private TeamChatReceivedMessageTemplateView CreateReceivedMessageTemplateView()
        {
            var template = _teamChatViewFactory.CreateTeamChatReceivedMessageTemplateView();
            template.AvatarClicked += OnAvatarButtonClicked;

            return template;
        }

        /// <summary>
        /// Each not-sent row gets retry and remove callbacks that forward its model through
        /// RetrySendClicked and RemoveMessageClicked.
        /// </summary>
        private TeamChatMessageIsNotSentView CreateTeamChatMessageIsNotSentView()
        {
            var template = _teamChatViewFactory.CreateTeamChatMessageIsNotSentView();
            template.SetActions(RetryMessageSend, RemoveMessageSend);

            return template;
        }

        #endregion

        private void RetryMessageSend(TeamChatReplyMessageModel model)
        {
            RetrySendClicked.Invoke(model);
        }

        private void RemoveMessageSend(TeamChatReplyMessageModel model)
        {
            RemoveMessageClicked.Invoke(model);
        }

        /// <summary>
        /// If the lookup failed, the state would count as enabled and the click would raise
        /// RequestClicked. With the three known states, disabled and timer show the tooltip
        /// instead.
        /// </summary>
        private void OnRequestButtonClicked()
        {
            if (_disableStatesMap.TryGetValue(_requestButtonState, out var disabled) && disabled)
            {
                ShowRequestTooltip();
            }
            else
            {
                RequestClicked();
            }
        }
    }
}
