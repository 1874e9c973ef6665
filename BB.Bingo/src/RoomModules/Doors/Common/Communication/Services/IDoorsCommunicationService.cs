/*
 * Reports that the Doors mini-game was shown, through one void call.
 */
namespace BB.Bingo.RoomModules.Doors.Common.Communication.Services
{
    public interface IDoorsCommunicationService
    {
        void SendMiniGameShowedMessage();
    }
}
