/*
 * Tells the messenger that the Doors mini-game was shown, by sending the fixed message
 * "SEND_DOORS_INFINITY_MESSAGE" with an empty request.
 */
using BB.Messaging;

namespace BB.Bingo.RoomModules.Doors.Common.Communication.Services
{
    public class DoorsCommunicationService : IDoorsCommunicationService
    {
        private readonly IMessenger _messenger;

        public DoorsCommunicationService(IMessenger messenger)
        {
            _messenger = messenger;
        }

        public void SendMiniGameShowedMessage()
        {
            _messenger.Send("SEND_DOORS_INFINITY_MESSAGE", new MessagingServiceRequest());
        }
    }
}
