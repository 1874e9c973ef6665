/*
 * Opens chat for a slot room. On initialize it builds a room info provider from the parameters and
 * the session. It seeds a chat panel with two initial messages, the room name and the player
 * count. It then adds a ChatPanelController as a child, using this controller's view context and
 * canvas. Start, stop and dispose do nothing.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Chat;
using BB.Features.Chat.Messenger;
using BB.Slots.Common.Data;
using BB.Slots.Features.Chat.Controllers.Parameters;
using Ioc;

namespace BB.Slots.Features.Chat.Controllers
{
    internal class SlotChatController : ControllerBase
    {
        private readonly SlotChatControllerParams _parameters;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ISlotUserSession _userSession;

        public SlotChatController(SlotChatControllerParams parameters,
            ICreateControllerCommand createControllerCommand, ISlotUserSession userSession)
        {
            _parameters = parameters;
            _createControllerCommand = createControllerCommand;
            _userSession = userSession;
        }

        protected override void OnInitialize()
        {
            // Requires _parameters.RoomInfo to be set before initialization.
            var provider = new SlotRoomInfoProvider(_parameters.RoomInfo.RoomId, _parameters.RoomInfo.RoomName, _userSession);
            // The player count is turned into text once here, while the provider itself keeps
            // reading the count from the session on each access.
            var chatPanelParams = new ChatPanelController.Parameters(provider,
                new[]
                {
                    new InitialMessage("Room", _parameters.RoomInfo.RoomName), 
                    new InitialMessage("Players", provider.PlayersCount.ToString())
                },
                _userSession.CityId);

            _createControllerCommand.CreateAndAddController<ChatPanelController, ChatPanelController.Parameters>(this, chatPanelParams,
                null, ViewContext, Canvas, null);
        }

        protected override void OnStart()
        {
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
