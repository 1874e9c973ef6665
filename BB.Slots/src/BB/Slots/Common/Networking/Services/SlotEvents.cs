/*
 * String message event names for errors, machine and process-event responses, process-event
 * retries, jackpot updates and notifications, and the room user list, join and leave messages.
 */
namespace BB.Slots.Common.Networking.Services
{
    public static class SlotEvents
    {
        public const string Error = "ERROR";
        public const string GetMachineResponse = "GET_MACHINE_RESPONSE";
        public const string ProcessEventResponse = "ROTELLE_PROCESS_EVENT_RESPONSE";
        public const string ProcessEventRetry = "ROTELLE_PROCESS_EVENT_RETRY";
        public const string JackpotUpdateResponse = "JACKPOT_UPDATES";
        public const string JackpotNotificationResponse = "JACKPOT_NOTIFICATION";
        
        public const string RoomUserList = "ROOM_USER_LIST";
        public const string UserJoinedRoom = "USER_JOINED_ROOM";
        public const string UserLeftRoom = "USER_LEFT_ROOM";
    }
}
