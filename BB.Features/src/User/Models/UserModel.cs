/*
 * Immutable summary of a user: name, id, avatar, frame and friend flag. When the optional
 * arguments are omitted, the frame is 0 and the user counts as a friend.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Features.User.Models
{
    public class UserModel
    {
        public readonly string Name;
        public readonly string BuffaloId;
        public readonly UserAvatarModel Avatar;

        public readonly int FrameId;
        public readonly bool IsFriend;

        public UserModel(string name, string id, UserAvatarModel avatar, int frameId = default, bool isFriend = true)
        {
            Name = name;
            BuffaloId = id;
            Avatar = avatar;

            FrameId = frameId;
            IsFriend = isFriend;
        }
    }
}
