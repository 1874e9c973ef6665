/*
 * Wraps the array of room users under the user_list field.
 */
namespace BB.Slots.Common.Networking.Payloads
{
    public class RoomUserListPayload
    {
        public RoomUserInfo[] user_list;
    }
}
