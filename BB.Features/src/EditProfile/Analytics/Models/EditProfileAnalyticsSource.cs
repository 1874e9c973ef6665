/*
 * Screens that analytics can name as a source, numbered by position from Inventory 0 to
 * NiceToMeetYouTooltip 13, so inserting or reordering members shifts later numbers.
 */
namespace BB.Features.EditProfile.Analytics.Models
{
    public enum EditProfileAnalyticsSource
    {
        Inventory,
        EditProfile,
        EditEmail,
        CheckYourEmail,
        SetYourProfile,
        YourPersonalizedProfile,
        SocialConnect,
        Intro,
        EditAvatar,
        EditName,
        EditCountry,
        EditGender,
        EditBirthdate,
        NiceToMeetYouTooltip
    }
}
