/*
 * Sends a chat emotion when the user clicks a message in the list. The click handler is attached
 * on start and removed on stop, so clicks are handled only while the controller runs. Each click
 * sends an EMOTION_SEND request with the emotion id, the current duel id as round id, and the user
 * id. It then shows that message locally.
 */
using BB.Controllers;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Communication;
using BB.Features.Pvp.Duel.Communication.Requests;
using BB.Features.Pvp.Duel.Modules.Chat.Layout;

namespace BB.Features.Pvp.Duel.Modules.Chat.Controllers
{
    internal class PvpUserChatController : ControllerBase
    {
        private readonly IPvpChatMessageComponent _chatMessageComponent;
        private readonly IPvpChatMessagesListComponent _chatMessagesListComponent;
        private readonly IPvpDuelCommunicationService _communicationService;
        private readonly IPvpDataContext _context;

        public PvpUserChatController(
            IPvpChatMessageComponent chatMessageComponent,
            IPvpChatMessagesListComponent chatMessagesListComponent,
            IPvpDuelCommunicationService communicationService,
            IPvpDataContext context)
        {
            _chatMessageComponent = chatMessageComponent;
            _chatMessagesListComponent = chatMessagesListComponent;
            _communicationService = communicationService;
            _context = context;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Paired with the removal in OnStop. Without it, the handler could keep firing after
            // stop or be attached twice on a later start.
            _chatMessagesListComponent.MessageClicked += OnMessageClicked;
        }

        protected override void OnStop()
        {
            _chatMessagesListComponent.MessageClicked -= OnMessageClicked;
        }

        protected override void OnDispose()
        {
        }

        private void OnMessageClicked(int messageId)
        {
            _communicationService.Send("EMOTION_SEND", new PvpSendChatMessageDto
            {
                emotionId = messageId,
                roundId = _context.Event.CurrentDuel.Id,
                userId = _context.Event.User.UserId,
            });
            // Runs right after Send returns, so the message appears regardless of any reply.
            _chatMessageComponent.ShowMessage(messageId);
        }
    }
}
