/*
 * Wraps invited users with a viewed flag and groups them into one invitations result with total
 * and viewed counts. The counts are stored separately from the list, so TotalCount can exceed the
 * list size. The anonymous-friends constructor shows this: 2 anonymous plus 3 named friends give 3
 * entries and a TotalCount of 5.
 */
namespace BB.Features.SocialNetwork.Friends.Models
{
    using System.Collections.Generic;
    using System.Linq;

    public class FriendsCenterInvitationModel
    {
        public readonly FriendsCenterUserModel User;
        public readonly bool IsViewed;

        public FriendsCenterInvitationModel(FriendsCenterUserModel user, bool isViewed)
        {
            User = user;
            IsViewed = isViewed;
        }
    }

    public class FriendsCenterInvitationsData
    {
        public readonly IReadOnlyCollection<FriendsCenterInvitationModel> Invitations;
        public readonly int TotalCount;
        /// <summary>
        /// Supplied by the caller rather than counted from the list.
        /// </summary>
        public readonly int ViewedCount;

        public FriendsCenterInvitationsData(IReadOnlyCollection<FriendsCenterInvitationModel> invitations, int totalCount, int viewedCount)
        {
            Invitations = invitations;
            TotalCount = totalCount;
            ViewedCount = viewedCount;
        }

        /// <summary>
        /// Invitations from the given friends, none viewed; the anonymous ones only add to the count.
        /// </summary>
        public FriendsCenterInvitationsData(IReadOnlyCollection<FriendsCenterAnonymousFriendModel> anonymousFriends, IReadOnlyCollection<FriendsCenterUserModel> friends)
            : this(friends.Select(friend => new FriendsCenterInvitationModel(friend, false)).ToList(), anonymousFriends.Count + friends.Count, 0)
        {
        }

        public static FriendsCenterInvitationsData Empty
        {
            // Builds a new empty instance on every read rather than returning a shared one.
            get { return new FriendsCenterInvitationsData(new FriendsCenterInvitationModel[0], 0, 0); }
        }
    }
}
