/*
 * Holds the data needed to show the profile editor: frame id, profile, profile settings, email
 * reward and two default-name flags.
 */
using BB.Features.Models.Rewards;
using BB.Features.User.Models;

namespace BB.Features.EditProfile.Models
{
    public class EditProfileModel
    {
        public int FrameId;
        public UserProfileModel Profile;
        public UserProfileConfigModel Config;
        public RewardModel EmailReward;
        public bool IsUserDefaultGuestName;
        public bool IsUserDefaultAppleName;
    }
}
