/*
 * Shows the opponent's chat messages. While the controller is started, it listens on the duel
 * event bus for received chat messages and passes each message's emotion id to its message
 * component, which plays the bubble animation. The subscription exists only between OnStart and
 * OnStop.
 */
using System;
using BB.Controllers;
using BB.EventBus;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Modules.Chat.Layout;

namespace BB.Features.Pvp.Duel.Modules.Chat.Controllers
{
    internal class PvpOpponentChatController : ControllerBase
    {
        private readonly IPvpChatMessageComponent _chatMessageComponent;
        private readonly IPvpDuelEventBus _duelEventBus;

        private IDisposable _subscription;

        public PvpOpponentChatController(IPvpChatMessageComponent chatMessageComponent, IPvpDuelEventBus duelEventBus)
        {
            _chatMessageComponent = chatMessageComponent;
            _duelEventBus = duelEventBus;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Because the subscription is made here and not in OnInitialize, messages that arrive
        /// before the controller starts are never shown.
        /// </summary>
        protected override void OnStart()
        {
            _subscription = _duelEventBus.SubscribeCallback<PvpChatMessageReceivedDto>(OnChatMessageReceived);
        }

        protected override void OnStop()
        {
            _subscription.Dispose();
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// The emotion id becomes the component's message state. An id without a matching state is
        /// ignored by the component.
        /// </summary>
        private void OnChatMessageReceived(PvpChatMessageReceivedDto chatMessage)
        {
            _chatMessageComponent.ShowMessage(chatMessage.emotionId);
        }
    }
}
