/*
 * String labels naming where a profile edit was opened, passed into the child popup parameters.
 */
namespace BB.Features.EditProfile
{
    public class EditProfileSource
    {
        public const string EditProfile = "Edit Profile";
        public const string SetInitialProfile = "Edit Profile Intro";
        public const string Inventory = "Inventory";
    }
}
