/*
 * Holds a new and an old city ID plus a friend ID, all fixed at construction, and is carried by
 * reconnect results.
 */
namespace BB.Slots.Common.Networking.Services
{
    public class ReconnectData
    {
        public readonly int NewCityId;
        public readonly int OldCityId;
        public readonly string FriendId;

        public ReconnectData(int newCityId, int oldCityId, string friendId)
        {
            NewCityId = newCityId;
            OldCityId = oldCityId;
            FriendId = friendId;
        }
    }
}
