/*
 * Reads three Facebook login permission settings from dynamic config at construction: a standard
 * permission list, an alternative list and a flag that enables fallback; all three then stay fixed
 * as readonly fields.
 */
using DynamicConfig;

namespace BB.Features.SocialNetwork
{
    public class FacebookLoginPermissionsStrategy
    {
        public readonly string[] PermissionsStandard;       
        public readonly string[] PermissionsAlternative;
        public readonly bool PermissionsFallbackEnabled;
                      
        public FacebookLoginPermissionsStrategy(IDynamicConfig dynamicConfig)
        {
            PermissionsFallbackEnabled = dynamicConfig.Get<bool>("facebook:permissions_fallback_enabled");
            PermissionsStandard = dynamicConfig.GetArrayOf<string>("facebook:permissions_standard");
            PermissionsAlternative = dynamicConfig.GetArrayOf<string>("facebook:permissions_alternative"); 
        }
    }
}
