/*
 * Holds one page of the friends list together with total and online counts, which come from the
 * server rather than from the list length. Optional parts are added afterwards through WithMitzy
 * and WithFriendsToSyncCount. These mutate and return the same instance so the calls can chain,
 * and each keeps its Has flag in step with its value.
 */
namespace BB.Features.SocialNetwork.Friends.Models
{
    using System.Collections.Generic;
    using System.Linq;

    public class FriendsCenterFriendsModel
    {
        public readonly IReadOnlyList<FriendsCenterUserModel> Friends;
        public readonly int TotalCount;
        public readonly int OnlineCount;
        
        public FriendsCenterFriendsModel(IReadOnlyList<FriendsCenterUserModel> friends, int totalCount, int onlineCount)
        {
            Friends = friends;
            TotalCount = totalCount;
            OnlineCount = onlineCount;
        }

        public FriendCenterMiztyModel Mitzy { get; private set; }

        public int FriendsToSyncCount { get; private set; }
        
        public bool HasMitzy { get; private set; }
        public bool HasFriendsToSync { get; private set; }

        public FriendsCenterFriendsModel WithMitzy(FriendCenterMiztyModel mitzy)
        {
            HasMitzy = mitzy != null;
            Mitzy = mitzy;
            return this;
        }

        public FriendsCenterFriendsModel WithFriendsToSyncCount(int count)
        {
            HasFriendsToSync = count > 0;
            FriendsToSyncCount = count;
            return this;
        }

        public IEnumerable<FriendsCenterUserModel> GetFriendsToJoin()
        {
            // Returns null when Friends is null; otherwise returns a lazy filter over friends that
            // are joinable and whose status is Allowed.
            return Friends?.Where(x => x.CityJoin.IsJoinable && x.CityJoin.StatusCode == CityJoinStatusCode.Allowed);
        }
    }
}
