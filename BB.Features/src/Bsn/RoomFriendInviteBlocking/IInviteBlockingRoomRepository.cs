using System;

namespace BB.Features.Bsn.RoomFriendInviteBlocking
{
    /// <summary>
    /// Stores, per user id, the time that applies to friend invites in a room.
    /// </summary>
    public interface IInviteBlockingRoomRepository
    {
        void SetCooldown(string userId, DateTime time);

        /// <summary>
        /// Returns false when no cooldown has been stored for the user.
        /// </summary>
        bool TryGetCooldown(string userId, out DateTime time);
    }
}
