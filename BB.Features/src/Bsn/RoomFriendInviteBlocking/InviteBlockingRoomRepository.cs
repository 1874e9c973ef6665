/*
 * Stores one cooldown end time per user id in memory, for as long as this object lives; nothing is
 * persisted or expired automatically.
 */
using System.Collections.Generic;

namespace BB.Features.Bsn.RoomFriendInviteBlocking
{
    

    public class InviteBlockingRoomRepository : IInviteBlockingRoomRepository
    {
        readonly IDictionary<string, System.DateTime> _storage = new Dictionary<string, System.DateTime>();

        public void SetCooldown(string userId, System.DateTime time)
        {
            // The indexer replaces an existing entry, so only the latest cooldown per user is
            // kept; a null user id throws ArgumentNullException.
            _storage[userId] = time;
        }

        public bool TryGetCooldown(string userId, out System.DateTime time)
        {
            return _storage.TryGetValue(userId, out time);
        }
    }
}
