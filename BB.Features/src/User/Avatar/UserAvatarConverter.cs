/*
 * Converts avatar data between its server form and UserAvatarModel. The lowercase type strings
 * "embedded", "facebook" and "url" map to the three concrete types, and any other string yields
 * UserAvatarModel.Stub. TryParseType is the shared parser behind both ToModel overloads, and
 * GetStringValue is its reverse for outgoing requests. CreateSocial builds a Facebook avatar
 * directly from a social ID.
 */
using System;
using JetBrains.Annotations;
using BB.Features.User.Avatar.Dtos;
using BB.Features.User.Avatar.Models;

namespace BB.Features.User.Avatar
{
    public static class UserAvatarConverter
    {
        private const string EmbeddedString = "embedded";
        private const string FacebookString = "facebook";
        private const string UrlString = "url";

        /// <summary>
        /// Never returns null: a null DTO or an unrecognised type string both give the stub model
        /// instead of throwing.
        /// </summary>
        [NotNull]
        public static UserAvatarModel ToModel ([CanBeNull] this UserAvatarDto dto)
        {
            UserAvatarModel result = UserAvatarModel.Stub;

            if (dto == null)
            {
                return result;
            }

            // Example: type "facebook" with id "123" gives a Facebook model holding "123". Type
            // "FACEBOOK" fails because the switch is case-sensitive, so it gives the stub.
            if (TryParseType (dto.type, out UserAvatarType type) == false)
            {
                return result;
            }

            return new UserAvatarModel (type, dto.id);
        }

        [NotNull]
        public static UserAvatarModel ToModel ([CanBeNull]string avatarId, [CanBeNull]string avatarType)
        {
            UserAvatarModel result = UserAvatarModel.Stub;

            if (TryParseType (avatarType, out UserAvatarType type) == false)
            {
                return result;
            }

            return new UserAvatarModel (type, avatarId);
        }

        /// <summary>
        /// Null, empty or unknown strings set type to Stub and return false, so a true result means
        /// exactly that a non-stub type was matched.
        /// </summary>
        public static bool TryParseType ([CanBeNull] string value, out UserAvatarType type)
        {
            switch (value)
            {
                case EmbeddedString:
                    type = UserAvatarType.Embedded;
                    break;

                case FacebookString:
                    type = UserAvatarType.Facebook;
                    break;

                case UrlString:
                    type = UserAvatarType.Url;
                    break;

                default:
                    type = UserAvatarType.Stub;
                    break;
            }

            return type != UserAvatarType.Stub;
        }

        /// <summary>
        /// Stub maps to an empty string, so a stub avatar can still be sent. Only values outside
        /// the four named members throw.
        /// </summary>
        public static string GetStringValue (UserAvatarType type)
        {
            switch (type)
            {
                case UserAvatarType.Embedded:
                    return EmbeddedString;

                case UserAvatarType.Url:
                    return UrlString;

                case UserAvatarType.Facebook:
                    return FacebookString;

                case UserAvatarType.Stub:
                    return string.Empty;

                default:
                    throw new ArgumentException (string.Format ("Invalid avatar type [{0}]", type), nameof (type));
            }
        }

        /// <summary>
        /// A rejected ID returns the stub rather than a Facebook model whose picture could not be
        /// resolved.
        /// </summary>
        public static UserAvatarModel CreateSocial ([CanBeNull]string id)
        {
            if (IsValidSocialId (id) == false)
            {
                return UserAvatarModel.Stub;
            }

            return new UserAvatarModel (UserAvatarType.Facebook, id);
        }

        private static bool IsValidSocialId ([CanBeNull]string id)
        {
            bool dataIsAbsent = string.IsNullOrEmpty (id);
            // Sometimes Facebook SDK return wrong ID with value "0"
            // Such profile picture cant be resolved
            bool invalidId = id == "0";

            return (dataIsAbsent || invalidId) == false;
        }
    }
}
