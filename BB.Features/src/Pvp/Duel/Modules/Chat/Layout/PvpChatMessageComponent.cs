/*
 * Plays a chat bubble for one player inside a named container of the duel scene. Setup must run
 * before ShowMessage: it finds the container and its two state holders, one that picks which
 * message is displayed and one that drives the bubble's show and hide states. Each ShowMessage
 * cancels any running animation and starts a new sequence: hide whatever is on screen, switch the
 * message, show it, hide it again, and return to the empty state.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.Components;

namespace BB.Features.Pvp.Duel.Modules.Chat.Layout
{
    internal class PvpChatMessageComponent : IPvpChatMessageComponent
    {
        private readonly RepeatableCancellationTokenSource _showMessageCts = new RepeatableCancellationTokenSource();

        private readonly string _containerNodeId;

        private IControlComponentHolder _messageTypeStates;
        private IControlComponentHolder _messageStates;

        /// <summary>
        /// Records whether the bubble is currently shown, so the next sequence starts with the
        /// matching hide state.
        /// </summary>
        private bool _isMessageShown;

        public PvpChatMessageComponent(string containerNodeId)
        {
            _containerNodeId = containerNodeId;
        }

        public void Setup(Monosyne.Scene.V3.ContainerNode duelRootNode)
        {
            var container = duelRootNode.FindByIdAndVerify<Monosyne.Scene.V3.AbstractNode>(_containerNodeId);
            _messageTypeStates = container.FindByIdAndVerify<IControlComponentHolder>("message_type");
            _messageStates = container.FindByIdAndVerify<IControlComponentHolder>("message_states");
        }

        public void ShowMessage(int messageId)
        {
            // For example, id 3 selects the state "message_3". An id that has no such state is
            // dropped without cancelling the animation already running.
            var messageState = $"message_{messageId}";
            if (!_messageTypeStates.HasState(messageState))
                return;

            // Stops the previous sequence before the new one starts driving the same states.
            _showMessageCts.Cancel();

            // If a cancelled sequence left a message on screen, hide_message is played. Otherwise
            // the bubble is empty and hide_empty is played.
            var hideMessageAction = _isMessageShown ? GetHideMessageAction() : GetHideEmptyMessageAction();

            // The flag is set inside the sequence, at the moment the states change. If the
            // sequence is cancelled partway, the flag still matches what is on screen, and the
            // next call hides correctly.
            var chatAction = new Monosyne.Actions.Sequence(hideMessageAction,
                _messageTypeStates.ChangeStateAndWait(messageState),
                new Monosyne.Actions.FuncAction(() => _isMessageShown = true, true),
                GetShowMessageAction(),
                GetHideMessageAction(),
                new Monosyne.Actions.FuncAction(() => _isMessageShown = false, true),
                GetShowEmptyMessageAction());
            // The sequence runs on the message holder's frame pulse and is cut short by the next
            // ShowMessage through this token.
            chatAction.StartActionAsync(_messageStates.FramePulse, _showMessageCts.Token);
        }

        public void Dispose()
        {
            _showMessageCts.Dispose();
        }

        private Monosyne.Actions.AbstractAction GetShowMessageAction()
        {
            return _messageStates.ChangeStateAndWait("show_message");
        }

        private Monosyne.Actions.AbstractAction GetHideMessageAction()
        {
            return _messageStates.ChangeStateAndWait("hide_message");
        }

        private Monosyne.Actions.AbstractAction GetShowEmptyMessageAction()
        {
            return _messageStates.ChangeStateAndWait("show_empty");
        }

        private Monosyne.Actions.AbstractAction GetHideEmptyMessageAction()
        {
            return _messageStates.ChangeStateAndWait("hide_empty");
        }
    }
}
