/*
 * Builds avatar URLs for a social-network user id at a given width and height. A dynamic-config
 * flag read at construction picks between the Facebook client's authenticated picture call and a
 * plain public picture address built from the id and size.
 */
using BB.Features.Communication;
using DynamicConfig;
using Facebook.Common;
using Facebook.Common.Exceptions;
using XLog;

namespace BB.Features.SocialNetwork
{
    internal class FacebookPictureUriResolver : IFacebookPictureUriResolver
    {
        private readonly IFacebook _facebook;
        private readonly bool _useFacebookToken;
        private readonly bool _hasSignedInAsFb;

        public FacebookPictureUriResolver(
            IFacebook facebook,
            AuthenticatedSession authenticatedSession,
            IDynamicConfig dynamicConfig)
        {
            _facebook = facebook;
            // Read once at construction, so the resolver keeps the session platform as it was at
            // that moment.
            _hasSignedInAsFb = authenticatedSession.Platform == Platform.Facebook;
            _useFacebookToken = dynamicConfig.Get<bool>("stage_data:use_facebook_token");
        }

        public string GetUserAvatarUri(string userSnId, int width, int height)
        {
            try
            {
                return _useFacebookToken
                    ? _facebook.GetAuthenticatedUserPictureUri(userSnId, width, height, _hasSignedInAsFb)
                    : $"https://graph.facebook.com/{userSnId}/picture?width={width}&height={height}";
            }
            catch (FacebookUnauthorizedCallException)
            {
                // On an unauthorized call the lookup is retried once with the signed-in flag
                // forced to false; an exception thrown by this retry is not caught.
                Log.Error($"{nameof(FacebookUnauthorizedCallException)} was thrown");
                return _facebook.GetAuthenticatedUserPictureUri(userSnId, width, height, false);
            }
        }

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(FacebookPictureUriResolver));
    }
}
