/*
 * Readable and writable store of the user's profile fields, plus read-only Has flags for most of
 * them.
 */
using BB.Features.User.Models;
using BB.Features.User.Avatar.Models;
using System;

namespace BB.Features.User
{
    public interface IUserProfileSettings
    {
        #region Public Properties

        string Name { get; set; }

        UserAvatarType AvatarType { get; set; }

        string AvatarId { get; set; }

        string Email { get; set; }

        string VerifiedEmail { get; set; }

        string Flag { get; set; }

        GenderType Gender { get; set; }

        DateTime Birthday { get; set; }

        Privacy Privacy { get; set; }

        /// <summary>
        /// This is a DateTime, so the restriction is a point in time rather than a duration.
        /// </summary>
        DateTime EditEmailRestrictionTimeout { get; set; }

        string DefaultFacebookFirstName { get; set; }

        /// <summary>
        /// No Has flag is declared for AvatarType, VerifiedEmail or EditEmailRestrictionTimeout, so
        /// callers check those values themselves.
        /// </summary>
        bool HasName { get; }

        bool HasAvatar { get; }

        bool HasEmail { get; }

        bool HasFlag { get; }

        bool HasGender { get; }

        bool HasBirthday { get; }

        bool HasPrivacy { get; }

        bool HasDefaultFacebookFirstName { get; }

        #endregion
    }
}
