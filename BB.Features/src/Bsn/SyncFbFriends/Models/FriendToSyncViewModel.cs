/*
 * View data for one friend cell in the sync list, copied from a SyncUserModel. Selected is the
 * only writable member, so selection changes in place while the identity and display fields stay
 * fixed.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Features.Bsn.SyncFbFriends.Models
{
    public class FriendToSyncViewModel
    {
        public readonly string UserId;

        public readonly string Name;

        public readonly bool Online;

        public readonly UserAvatarModel Avatar;

        public readonly int FrameId;

        public readonly int Level;

        public FriendToSyncViewModel(SyncUserModel userModel, bool selected)
        {
            // UserId comes from the profile, not from SyncUserModel.UserId.
            UserId = userModel.Profile.UserId;
            Name = userModel.Profile.UserName;
            Online = userModel.IsOnline;
            Avatar = userModel.Profile.Avatar;
            Selected = selected;
            FrameId = userModel.FrameId;
            Level = userModel.Level;
        }

        public bool Selected { get; set; }
    }
}
