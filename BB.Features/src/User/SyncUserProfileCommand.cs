/*
 * Reconciles the session's user profile with another profile and with the profile settings stored
 * on the device. ExecuteAsync can fetch the profile from the server, then Execute merges it field
 * by field through Sync. In the write and update modes, Persist then copies the result into the
 * settings. Sync's overwrite flag decides whether a source value replaces a value the target
 * already has. Its restore flag fills fields that are still missing from the settings or from
 * fixed fallbacks.
 */
using System;
using System.Threading;
using BB.Features.Bsn;
using BB.Features.Communication;
using BB.Features.User.Avatar;
using BB.Features.User.Communication;
using BB.Features.User.Models;
using Core;
using Telrania.Ioc.Contract.Attributes;
using System.Threading.Tasks;

namespace BB.Features.User
{
    public class SyncUserProfileCommand : ISyncUserProfileCommand
    {
        private readonly GameSession _session;
        private readonly IUserProfileCommunicationService _communicationService;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly IUserProfileSettings _settings;

        [Inject]
        public SyncUserProfileCommand(
            GameSession session,
            IUserProfileCommunicationService communicationService,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            IUserProfileSettings settings)
        {
            _session = session;
            _communicationService = communicationService;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _settings = settings;
        }

        /// <summary>
        /// When sync isn't required or the fetch doesn't complete, the session profile is its own
        /// source. Write then takes nothing from a remote copy and only restores missing fields
        /// from the settings before persisting.
        /// </summary>
        public async Task ExecuteAsync(CancellationToken token)
        {
            UserProfileModel profile = null;
            if (_bingoSocialNetworkSettings.IsSyncRequired)
            {
                var completedResult = await _communicationService.GetUserProfileAsync(token);
                if (completedResult.IsCompleted)
                {
                    profile = completedResult.Result;
                }
            }
            Execute(profile ?? _session.UserProfile, SyncUserProfileOptions.Write);
        }
        
        /// <summary>
        /// Read fills the given profile from the session profile without overwriting values it
        /// already has. Write and Update copy the given profile into the session profile,
        /// overwriting, and persist it. Only Write also restores missing fields.
        /// </summary>
        public void Execute(UserProfileModel source, SyncUserProfileOptions options)
        {
            var profile = _session.UserProfile;
            switch (options)
            {
                case SyncUserProfileOptions.Read:
                    Sync(source, profile, false, true);
                    break;

                case SyncUserProfileOptions.Write:
                    Sync(profile, source, true, true);
                    Persist(profile);
                    break;

                case SyncUserProfileOptions.Update:
                    Sync(profile, source, true, false);
                    Persist(profile);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(options), options, "Not supported strategy");
            }
        }

        /// <summary>
        /// Writes into profile from source. For each field, the source value is copied when the
        /// target lacks one or overwrite is set. If the target still lacks it and restore is set, a
        /// stored setting or a fallback is used. Example: overwrite false, an empty target name, no
        /// source name and no stored name give "Guest_" plus the session user id. The Facebook
        /// first name has no restore step.
        /// </summary>
        private void Sync(UserProfileModel profile, UserProfileModel source, bool overwrite, bool restore)
        {
            if (source.HasUserName && (!profile.HasUserName || overwrite))
            {
                profile.UserName = source.UserName;
            }

            if (!profile.HasUserName && restore)
            {
                // The fallback id comes from the session profile even when profile is a different
                // object, as in Read mode.
                profile.UserName = _settings.HasName ? _settings.Name : "Guest_" + _session.UserProfile.UserId;
            }

            if (source.HasEmail && (!profile.HasEmail || overwrite))
            {
                profile.Email = source.Email;
            }

            if (!profile.HasEmail && restore)
            {
                profile.Email = _settings.HasEmail
                    ? new UserEmailModel(_settings.Email, _settings.VerifiedEmail, string.Empty)
                    : UserEmailModel.Stub;
            }

            if (source.HasAvatar && (!profile.HasAvatar || overwrite))
            {
                profile.Avatar = source.Avatar;
            }

            if (!profile.HasAvatar && restore)
            {
				profile.Avatar = _settings.HasAvatar
					? new Avatar.Models.UserAvatarModel(_settings.AvatarType, _settings.AvatarId)
					: UserAvatarConverter.CreateSocial(_session.SocialNetworkId);
            }

            if (source.HasFlag && (!profile.HasFlag || overwrite))
            {
                profile.Flag = source.Flag;
            }

            if (!profile.HasFlag && restore)
            {
                profile.Flag = _settings.HasFlag ? _settings.Flag : "default";
            }

            if (source.HasGender && (!profile.HasGender || overwrite))
            {

                profile.Gender = source.Gender;
            }

            if (!profile.HasGender && restore)
            {

                profile.Gender = _settings.HasGender ? _settings.Gender : GenderType.NotSelected;
            }

            if (source.HasBirthday && (!profile.HasBirthday || overwrite))
            {
                profile.Birthday = source.Birthday;
            }

            if (!profile.HasBirthday && restore)
            {
                profile.Birthday = _settings.HasBirthday ? new UserBirthdayModel(_settings.Birthday) : UserBirthdayModel.Empty;
            }

            if (source.HasPrivacy && (!profile.HasPrivacy || overwrite))
            {
                profile.Privacy = source.Privacy;
            }

            if (!profile.HasPrivacy && restore)
            {
                profile.Privacy = _settings.HasPrivacy ? _settings.Privacy : Models.Privacy.FriendsOnlyCanContact;
            }

            if (source.HasDefaultFacebookFirstName && (!profile.HasDefaultFacebookFirstName || overwrite))
            {
                profile.DefaultFacebookFirstName = source.DefaultFacebookFirstName;
            }
        }

        /// <summary>
        /// Overwrites the stored fields from profile, so the email, avatar and birthday it reads
        /// must be set. The Facebook first name and the edit-email timeout are not written here.
        /// </summary>
        private void Persist(UserProfileModel profile)
        {
            _settings.Name = profile.UserName;
            _settings.Email = profile.Email.Address;
            _settings.VerifiedEmail = profile.Email.VerifiedAddress;
            _settings.AvatarId = profile.Avatar.Id;
            _settings.AvatarType = profile.Avatar.Type;
            _settings.Flag = profile.Flag;
            _settings.Gender = profile.Gender;
            _settings.Birthday = profile.Birthday.ToDateTime();
            _settings.Privacy = profile.Privacy;
        }
    }
}
