/*
 * Builds the duel's chat picker. The chat button toggles a tooltip that holds the message buttons.
 * Clicking a message while the tooltip is shown hides the tooltip and raises MessageClicked with
 * that button's id. Setup finds the nodes under "chat_cont" and wires every handler, and the
 * tooltip's Shown and Hidden events keep a flag that is used to ignore clicks while the list is
 * hidden. The two predicates given to the tooltip leave the chat button and the message buttons
 * out of its touch checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.MonosyneExt;
using BB.UI;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne;
using Monosyne.Events;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Features.Views.Components;
using Monosyne.Scene.Components;

namespace BB.Features.Pvp.Duel.Modules.Chat.Layout
{
    internal class PvpChatMessagesListComponent : IPvpChatMessagesListComponent
    {
        /// <summary>
        /// Starts with an empty handler, so Invoke needs no null check.
        /// </summary>
        public event Action<int> MessageClicked = a => { };

        private readonly InputManager _inputManager;
        private AbstractButtonNode _chatButton;
        private ITooltipComponent _chatMessagesListTooltip;
        private ControlNode _tooltipNode;
        private bool _isChatMessagesListTooltipShown;

        private readonly List<AbstractButtonNode> _messageButtons = new List<AbstractButtonNode>();

        public PvpChatMessagesListComponent(InputManager inputManager)
        {
            _inputManager = inputManager;
        }

        public void Setup(ContainerNode duelRootNode)
        {
            var chatContainerNode = duelRootNode.FindByIdAndVerify<ContainerNode>("chat_cont");

            _chatButton = chatContainerNode.FindByIdAndVerify<AbstractButtonNode>("chat_btn");
            _tooltipNode = chatContainerNode.FindByIdAndVerify<ControlNode>("message_list_tooltip");

            _chatMessagesListTooltip = new TooltipComponent(
                _inputManager, _tooltipNode, _tooltipNode, IsTouchAllowed, null, IsInPoint);
            _chatMessagesListTooltip.Shown += () => _isChatMessagesListTooltipShown = true;
            _chatMessagesListTooltip.Hidden += () => _isChatMessagesListTooltipShown = false;


            _chatButton.Clicked += _chatMessagesListTooltip.Toggle;
            var messagesMap = chatContainerNode.FindIndexed<AbstractButtonNode>("message_btn_");
            // Each button's map key is the int that is later reported as the message id.
            messagesMap.ForEach(pair => pair.Value.Clicked += () => OnMessageButtonClicked(pair.Key));
            _messageButtons.AddRange(messagesMap.Values);
        }

        public void Dispose()
        {
            // Null-conditional because Setup may never have run, in which case the tooltip was
            // never created.
            _chatMessagesListTooltip?.Dispose();
        }

        private void OnMessageButtonClicked(int messageId)
        {
            // Clicks reaching the buttons while the list is hidden are ignored.
            if (!_isChatMessagesListTooltipShown)
                return;

            _chatMessagesListTooltip.Hide();
            MessageClicked.Invoke(messageId);
        }

        /// <summary>
        /// Returns false when the touch lands on the chat button or on any message button.
        /// </summary>
        private bool IsTouchAllowed(Point touchPoint)
        {
            return !_chatButton.IsInPoint(touchPoint) && !_messageButtons.Any(button => button.IsInPoint(touchPoint));
        }

        /// <summary>
        /// Returns true only for points inside the tooltip's resolved area that miss every message
        /// button.
        /// </summary>
        private bool IsInPoint(AbstractPointerEvent pointerEvent)
        {
            return _tooltipNode.IsInPoint(pointerEvent.Touch.Location, _tooltipNode.ResolveSize()) && !_messageButtons.Any(button => button.IsInPoint(pointerEvent.Touch.Location));
        }
    }
}
