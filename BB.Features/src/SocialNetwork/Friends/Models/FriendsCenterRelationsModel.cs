/*
 * Records which networks a user is a friend on: an internal flag plus a list of external network
 * types. IsFriend is true when either one holds. A null list is replaced by the shared empty list,
 * so the properties never see null.
 */
namespace BB.Features.SocialNetwork.Friends.Models
{
    using System.Collections.Generic;
    using System.Linq;
    using BB.SocialNetwork;

    public class FriendsCenterRelationsModel
    {
        /// <summary>
        /// Shared by both static instances and by any model built with a null list.
        /// </summary>
        private static readonly List<SocialNetworkType> Empty = new List<SocialNetworkType>();
        public static readonly FriendsCenterRelationsModel MitzyRelations = new FriendsCenterRelationsModel(Empty, isBsnFriend: true);
        public static readonly FriendsCenterRelationsModel NoExternalRelations = new FriendsCenterRelationsModel(Empty, isBsnFriend: false);

        private readonly List<SocialNetworkType> _externalRelations;

        public FriendsCenterRelationsModel(List<SocialNetworkType> externalRelations, bool isBsnFriend)
        {
            _externalRelations = externalRelations ?? Empty;
            IsBsnFriend = isBsnFriend;
        }

        public bool IsFacebookFriend => _externalRelations.Contains(SocialNetworkType.FaceBook);
        public bool IsBsnFriend { get; }
        public bool IsFriend => IsBsnFriend || _externalRelations.Any();
    }
}
