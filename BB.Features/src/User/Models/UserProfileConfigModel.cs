/*
 * Mutable holder of profile settings: built-in avatars, countries, an email pattern, name and
 * birthday limits, and the number of name changes left.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Features.User.Models
{
    public class UserProfileConfigModel
    {
        public UserAvatarModel[] EmbeddedAvatars;
        public CountryModel[] Countries;
        public string EmailRegexPattern;
        public NameRestrictionsConfig NameRestrictions;
        public int CountOfNameModificationsLeft;
        public BirthdayConfig Birthday;
    }
}
