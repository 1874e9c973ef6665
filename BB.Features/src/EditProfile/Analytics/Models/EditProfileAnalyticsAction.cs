/*
 * Its only member, Clicked, has value 0, so a default-initialized value already reads as Clicked.
 */
namespace BB.Features.EditProfile.Analytics.Models
{
    public enum EditProfileAnalyticsAction
    {
        Clicked
    }
}
