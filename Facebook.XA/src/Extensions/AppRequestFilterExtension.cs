/*
 * Converts the shared AppRequestFilter to the SDK's game request filter. AppUser and AppNonUser
 * have direct counterparts, and any other value returns null.
 */
using Xamarin.Facebook.Share.Model;
using AppRequestFilter = Facebook.Common.AppRequestFilter;

namespace Facebook.XA.Extensions
{
	internal static class AppRequestFilterExtension
	{
		public static GameRequestContent.Filters ToGameReuestFilters(this AppRequestFilter @this)
		{
			switch (@this)
			{
				case Common.AppRequestFilter.AppUser:
					return GameRequestContent.Filters.AppUsers;
				case Common.AppRequestFilter.AppNonUser:
					return GameRequestContent.Filters.AppNonUsers;
				default:
                    return null;
			}
		}
	}
}
