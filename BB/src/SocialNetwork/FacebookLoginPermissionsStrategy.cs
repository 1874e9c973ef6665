/*
 * Reads Facebook login permission settings from dynamic config once, at construction: a standard
 * permission list, an alternative list, and a flag saying whether login may fall back to the
 * alternative list.
 */
using DynamicConfig;

namespace BB.SocialNetwork
{
	public class FacebookLoginPermissionsStrategy
	{
		public readonly string[] PermissionsStandard;
		public readonly string[] PermissionsAlternative;
		public readonly bool PermissionsFallbackEnabled;

		public FacebookLoginPermissionsStrategy (IDynamicConfig dynamicConfig)
		{
			PermissionsFallbackEnabled = dynamicConfig.Get<bool> ("facebook:permissions_fallback_enabled");
			PermissionsStandard = dynamicConfig.GetArrayOf<string> ("facebook:permissions_standard");
			PermissionsAlternative = dynamicConfig.GetArrayOf<string> ("facebook:permissions_alternative");
		}
	}
}
