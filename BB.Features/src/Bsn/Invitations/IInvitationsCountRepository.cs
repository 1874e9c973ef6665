using BB.Features.SocialNetwork.Friends.Models;
using System;

namespace BB.Features.Bsn.Invitations
{
    /// <summary>
    /// Invitation counts keyed by user id; Updated fires on changes.
    /// </summary>
    public interface IInvitationsCountRepository
    {
        event Action<InvitationsCountModel> Updated;

        /// <summary>
        /// Count should only be read after Initialized is true.
        /// </summary>
        bool Initialized { get; }
        InvitationsCountModel Count { get; }
        void Add(string userId);
        void Remove(string userId);
        void MarkAllViewed();
        void Set(FriendsCenterInvitationsData invitations);
    }
}
