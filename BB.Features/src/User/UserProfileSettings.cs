/*
 * Exposes per-user profile values held in the settings provider, with one stored property per
 * field. Each key is built by formatting propertyNameFormat with the user id and the property
 * name, so each user keeps separate values. The user id is read once, at construction. Getters and
 * setters pass straight through to the stored properties. The Has* members report whether a field
 * holds a real value rather than its unset marker.
 */
using System;
using BB.Features.Settings;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Models;

namespace BB.Features.User
{
    public class UserProfileSettings : IUserProfileSettings
    {
        private readonly SettingProperty<string> _nameProperty;
        private readonly SettingProperty<UserAvatarType> _avatarTypeProperty;
        private readonly SettingProperty<string> _avatarIdProperty;
        private readonly SettingProperty<string> _emailProperty;
        private readonly SettingProperty<string> _verifiedEmailProperty;
        private readonly SettingProperty<string> _flagProperty;
        private readonly SettingProperty<GenderType> _genderProperty;
        private readonly SettingProperty<DateTime> _birthdayProperty;
        private readonly SettingProperty<Privacy> _privacyProperty;
        private readonly SettingProperty<DateTime> _editEmailRestrictionTimeoutProperty;
        private readonly SettingProperty<string> _defaultFacebookFirstNameProperty;

        /// <summary>
        /// Each call passes a default value. For the name, avatar id, email, flag, gender, birthday
        /// and privacy, these defaults are the values the Has* checks treat as unset. For example,
        /// a format of "{0}.{1}" and user id 42 give the key "42.Name".
        /// </summary>
        public UserProfileSettings(UserSettingsProvider settingsProvider, BB.Features.Communication.GameSession gameSession, string propertyNameFormat)
        {
            var userId = gameSession.UserProfile.UserId;
            _nameProperty = settingsProvider.GetOrCreateProperty(string.Format(propertyNameFormat, userId, nameof(Name)), string.Empty);
            _avatarTypeProperty = settingsProvider.GetOrCreateProperty(string.Format(propertyNameFormat, userId, nameof(AvatarType)), UserAvatarType.Stub);
            _avatarIdProperty = settingsProvider.GetOrCreateProperty(string.Format(propertyNameFormat, userId, nameof(AvatarId)), string.Empty);
            _emailProperty = settingsProvider.GetOrCreateProperty(string.Format(propertyNameFormat, userId, nameof(Email)), string.Empty);
            _verifiedEmailProperty = settingsProvider.GetOrCreateProperty(string.Format(propertyNameFormat, userId, nameof(VerifiedEmail)), string.Empty);
            _flagProperty = settingsProvider.GetOrCreateProperty(string.Format(propertyNameFormat, userId, nameof(Flag)), string.Empty);
            _genderProperty = settingsProvider.GetOrCreateProperty(string.Format(propertyNameFormat, userId, nameof(Gender)), GenderType.NotSelected);
            _birthdayProperty = settingsProvider.GetOrCreateProperty(string.Format(propertyNameFormat, userId, nameof(Birthday)), DateTime.MinValue);
            _privacyProperty = settingsProvider.GetOrCreateProperty(string.Format(propertyNameFormat, userId, nameof(Privacy)), default(Privacy));
            _editEmailRestrictionTimeoutProperty = settingsProvider.GetOrCreateProperty(string.Format(propertyNameFormat, userId, nameof(EditEmailRestrictionTimeout)), DateTime.MinValue);
            _defaultFacebookFirstNameProperty =
                settingsProvider.GetOrCreateProperty(string.Format(propertyNameFormat, userId, nameof(DefaultFacebookFirstName)), string.Empty);
        }

        public string Name
        {
            get => _nameProperty.Value;
            set => _nameProperty.Value = value;
        }

        public UserAvatarType AvatarType
        {
            get => _avatarTypeProperty.Value;
            set => _avatarTypeProperty.Value = value;
        }

        public string AvatarId
        {
            get => _avatarIdProperty.Value;
            set => _avatarIdProperty.Value = value;
        }

        public string Email
        {
            get => _emailProperty.Value;
            set => _emailProperty.Value = value;
        }

        public string VerifiedEmail
        {
            get => _verifiedEmailProperty.Value;
            set => _verifiedEmailProperty.Value = value;
        }

        public string Flag
        {
            get => _flagProperty.Value;
            set => _flagProperty.Value = value;
        }

        public GenderType Gender
        {
            get => _genderProperty.Value;
            set => _genderProperty.Value = value;
        }

        public DateTime Birthday
        {
            get => _birthdayProperty.Value;
            set => _birthdayProperty.Value = value;
        }

        public Privacy Privacy
        {
            get => _privacyProperty.Value;
            set => _privacyProperty.Value = value;
        }

        public DateTime EditEmailRestrictionTimeout
        {
            get => _editEmailRestrictionTimeoutProperty.Value;
            set => _editEmailRestrictionTimeoutProperty.Value = value;
        }

        public string DefaultFacebookFirstName
        {
            get => _defaultFacebookFirstNameProperty.Value;
            set => _defaultFacebookFirstNameProperty.Value = value;
        }

        public bool HasName => HasValue(_nameProperty);

        /// <summary>
        /// True only when a non-empty avatar id is stored and a stored avatar type exists that
        /// isn't Stub.
        /// </summary>
        public bool HasAvatar => HasValue(_avatarIdProperty) && _avatarTypeProperty.HasValue && _avatarTypeProperty.Value != UserAvatarType.Stub;

        /// <summary>
        /// Either the email or the verified email is enough.
        /// </summary>
        public bool HasEmail => HasValue(_emailProperty) || HasValue(_verifiedEmailProperty);

        public bool HasFlag => HasValue(_flagProperty);

        public bool HasGender => _genderProperty.HasValue && _genderProperty.Value != GenderType.NotSelected;

        /// <summary>
        /// DateTime.MinValue marks an unset birthday, so that exact date can't count as a real one.
        /// </summary>
        public bool HasBirthday => _birthdayProperty.HasValue && _birthdayProperty.Value != DateTime.MinValue;

        /// <summary>
        /// The enum's zero value counts as unset, so it never reports as a stored choice.
        /// </summary>
        public bool HasPrivacy => _privacyProperty.HasValue && _privacyProperty.Value != default(Privacy);

        public bool HasDefaultFacebookFirstName => HasValue(_defaultFacebookFirstNameProperty);

        /// <summary>
        /// A string counts only when the property reports a value and its text isn't null or empty.
        /// </summary>
        private static bool HasValue(SettingProperty<string> property)
        {
            return property.HasValue && !string.IsNullOrEmpty(property);
        }
    }
}
