/*
 * One room user's fb id, user id and name.
 */
namespace BB.Slots.Common.Networking.Payloads
{
    public class RoomUserInfo
    {
        public string fb_id;
        public string user_id;
        public string name;
    }
}
