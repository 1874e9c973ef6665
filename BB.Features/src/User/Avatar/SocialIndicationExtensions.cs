/*
 * Builds social indication view models for avatars from friends-center data, so avatar views can
 * show level, online state and friend icons. The caller's type flags decide which of these values
 * can later be read back from the model.
 */
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;

namespace BB.Features.User.Avatar
{
    public static class SocialIndicationExtensions
    {
        public static SocialIndicationViewModel ToIndicationModel (this FriendsCenterUserModel @this, UserAvatarIndicationType type)
        {
            return new SocialIndicationViewModel
                (
                    type,
                    level: @this.Level,
                    online: @this.IsOnline,
                    social: @this.Relations.IsFacebookFriend,
                    bbFriend: @this.Relations.IsBsnFriend
                );
        }

        /// <summary>
        /// Relations alone carry no level or presence, so level is fixed at 0 and online at false.
        /// </summary>
        public static SocialIndicationViewModel ToIndicationModel (this FriendsCenterRelationsModel @this, UserAvatarIndicationType type)
        {
            return new SocialIndicationViewModel
                (
                    type,
                    level: 0,
                    online: false,
                    social: @this.IsFacebookFriend,
                    bbFriend: @this.IsBsnFriend
                );
        }
    }
}
