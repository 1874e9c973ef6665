/*
 * Mutable user profile whose Has members report which fields carry a usable value, treating null,
 * blank, stub and default entries as missing.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Features.User.Models
{
    public class UserProfileModel
    {
        /// <summary>
        /// Stub sets only the avatar, so every other field keeps its type default.
        /// </summary>
        public static readonly UserProfileModel Stub = new UserProfileModel {Avatar = UserAvatarModel.Stub};

        public const string DefaultFlag = "default";
        public const string OtherFlag = "OTHER";

        private const string Him = "him";
        private const string Her = "her";

        public string UserId;
        public string UserName;
        public UserEmailModel Email;
        public UserAvatarModel Avatar;
        public string Flag;
        public GenderType Gender;
        public UserBirthdayModel Birthday;
        public Privacy Privacy;
        public string DefaultFacebookFirstName;

        /// <summary>
        /// Any gender other than Male, including NotSpecified, yields Her.
        /// </summary>
        public string PossessiveDeterminer => Gender == GenderType.Male ? Him : Her;

        public bool IsFemale => Gender == GenderType.Female;

        public bool HasUserName => !string.IsNullOrWhiteSpace(UserName);

        public bool HasEmail => Email != null && !Email.IsStub;

        public bool HasAvatar => Avatar != null && !Avatar.IsStub;

        /// <summary>
        /// Whitespace and the default flag both count as no flag; OtherFlag still counts as a flag.
        /// </summary>
        public bool HasFlag => !string.IsNullOrWhiteSpace(Flag) && Flag != DefaultFlag;

        public bool HasGender => Gender != GenderType.NotSpecified;

        public bool HasBirthday => Birthday != null && Birthday.HasValue;

        /// <summary>
        /// False for a value outside the Privacy enum's declared members, such as one cast from an
        /// unknown integer.
        /// </summary>
        public bool HasPrivacy => System.Enum.IsDefined(typeof(Privacy), Privacy);

        public bool HasDefaultFacebookFirstName => !string.IsNullOrWhiteSpace(DefaultFacebookFirstName);

        public bool IsPrivate => Privacy == Privacy.JustMe;
    }
}
