/*
 * Maps login features to the scene object paths of their popups. The non-VIP popup has a fixed
 * path, and the link-success and login popups have one path per OAuth type.
 */
using System;
using BB.Features.Communication.Authentication;

namespace BB.Features.Login.Common
{
    internal class LoginResourcesPathResolver : ILoginResourcesPathResolver
    {
        public string GetLoginForbiddenForNonVipUserPopupPath() => "external/features/popups/not_vip_redirect_popup/scene.object";

        /// <summary>
        /// Only OneConnect and Apple have a success popup. Any other value throws
        /// ArgumentOutOfRangeException carrying that value, so callers must handle other types
        /// before asking.
        /// </summary>
        public string GetLinkSuccessPopupPath(OAuthType oAuthType) =>
            oAuthType switch
            {
                OAuthType.OneConnect => "dynamic/features/one_connect/one_connect/success.object",
                OAuthType.Apple => "dynamic/features/one_connect/apple_connect/success_apple.object",
                _ => throw new ArgumentOutOfRangeException(nameof(oAuthType), oAuthType, null)
            };

        /// <summary>
        /// The login popup of OneConnect and Apple, beside their success popups; any other OAuth
        /// type throws.
        /// </summary>
        public string GetLoginPopupPath(OAuthType oAuthType) =>
            oAuthType switch
            {
                OAuthType.OneConnect => "dynamic/features/one_connect/one_connect/login.object",
                OAuthType.Apple => "dynamic/features/one_connect/apple_connect/login_apple.object",
                _ => throw new ArgumentOutOfRangeException(nameof(oAuthType), oAuthType, null)
            };
    }
}
