/*
 * Carries the user id from a user profile for Appboy; it is copied once at construction and may be
 * null.
 */
using JetBrains.Annotations;
using BB.Features.User.Models;

namespace BB.Features.Appboy
{
    public class AppboyInfo
    {
		[CanBeNull]
		public readonly string User;

		public AppboyInfo([NotNull] UserProfileModel userProfile)
		{
			User = userProfile.UserId;
		}
    }
}
