/*
 * Wire shape of the auth/index request, extending the device-info base with login, client and
 * origin fields.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Authentication.Model
{
    public class AuthenticationRequest : DeviceInfoRequestBase
    {
        public string userId;
        /// <summary>
        /// Set only by MergeAsync, from the target account's user id.
        /// </summary>
        public string mergeId;
        public string oAuthToken;
        public string oAuthType;
        /// <summary>
        /// AuthenticationApi's initializer never assigns this field.
        /// </summary>
        public string installReferral;
        public uint randomSeed;
        public int clientVersion;
        public int isNewClient;
        public string appsflyerId;
        public string method_join;
        public string timezone;
        public string refreshToken;
        public FbConnectData fbConnect;
        public MobileOriginRequestData mobileOrigin;
        public AuthUserInfoData userInfo;
        public bool autoConnected;
    }
}
