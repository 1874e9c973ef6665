/*
 * Sends the "auth/index" authentication call through the request conveyor, either as a plain login
 * or as a merge into an existing account. Both paths share CreateAuthenticationRequestAsync. It
 * gathers device info, deep-link, AppsFlyer, server-settings and user-info values into one
 * AuthenticationRequest. It then lets each injected IDeviceInfoRequestComposer amend that request
 * before it is handed to the conveyor. The request is fully built and awaited before the conveyor
 * call starts, so composers can't see any merge fields.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Device;
using BB.Features.Analytics.AppsFlyer;
using BB.Features.Analytics.DeepLink;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Communication.Common;
using BB.Features.Communication.Utils;
using ServerSettings = BB.Networking.IServerSettings;

namespace BB.Features.Communication.Authentication
{
    public class AuthenticationApi : IAuthenticationApi
    {
        /// <summary>
        /// Shared by every instance as a static, with a 30-second timeout on the auth/index
        /// endpoint.
        /// </summary>
        private static readonly RpcAddress IndexRpc = new RpcAddress
            (new ServerCommunicator(), "auth/index").WithTimeout(TimeSpan.FromSeconds(30));

        /// <summary>
        /// Run in enumeration order by CreateAuthenticationRequestAsync, each awaited before the
        /// next. A later composer therefore sees, and can overwrite, what an earlier one wrote.
        /// </summary>
        private readonly IEnumerable<IDeviceInfoRequestComposer> _authRequestComposers;
        private readonly ServerSettings _serverSettings;
        private readonly IRequestConveyor _conveyor;
        private readonly IRandomBean _randomBean;
        private readonly IAppsFlyer _appsFlyer;
        private readonly IDeepLinksTrackingService _deepLinksTrackingService;
        private readonly IDeviceInfoModelProvider _deviceInfoModelProvider;
        private readonly IAuthUserInfoProvider _userInfoProvider;

        public AuthenticationApi(
            IEnumerable<IDeviceInfoRequestComposer> authRequestComposers,
            ServerSettings serverSettings,
            IRequestConveyor conveyor,
            IRandomBean randomBean,
            IAppsFlyer appsFlyer,
            IDeepLinksTrackingService deepLinksTrackingService,
            IDeviceInfoModelProvider deviceInfoModelProvider,
            IAuthUserInfoProvider userInfoProvider)
        {
            _authRequestComposers = authRequestComposers;
            _serverSettings = serverSettings;
            _conveyor = conveyor;
            _randomBean = randomBean;
            _appsFlyer = appsFlyer;
            _deepLinksTrackingService = deepLinksTrackingService;
            _deviceInfoModelProvider = deviceInfoModelProvider;
            _userInfoProvider = userInfoProvider;
        }

        /// <summary>
        /// Builds the request first and then passes a factory that returns that same prebuilt
        /// object. The conveyor gets no fresh request per call of the factory.
        /// </summary>
        public async Task<AuthenticationResponse> AuthenticateAsync(AuthenticationData authenticationData,
            CancellationToken token)
        {
            var authRequest = await CreateAuthenticationRequestAsync(authenticationData, token);
            return await _conveyor.MakeRequestAsync<AuthenticationResponse>(
                IndexRpc.WithTimeout(TimeSpan.FromSeconds(30)),
                () => authRequest);
        }

        /// <summary>
        /// Uses the same request as a login but, inside the factory, points sid and mergeId at the
        /// target account's platform session and user id. These are written onto the one shared
        /// request object each time the factory runs.
        /// </summary>
        public async Task<AuthenticationResponse> MergeAsync(
            AuthenticationData authenticationData,
            AccountDto mergeTo,
            CancellationToken token)
        {
            var request = await CreateAuthenticationRequestAsync(authenticationData, token);

            return await _conveyor.MakeRequestAsync<AuthenticationResponse>(IndexRpc, () =>
            {
                request.sid = mergeTo.platform.sessionId;
                request.mergeId = mergeTo.platform.userId;
                return request;
            });
        }

        /// <summary>
        /// The cancellation token reaches only the composers. The device-info call takes no token.
        /// </summary>
        private async Task<AuthenticationRequest> CreateAuthenticationRequestAsync(
            AuthenticationData authenticationData,
            CancellationToken token)
        {
            var deviceInfo = await _deviceInfoModelProvider.CreateDeviceInfoModelAsync();
            // The deep-link URL is read once here and sent as mobileOrigin.invokeEvent.url. A null
            // OpenUrl is passed through as null.
            var deepLinkUrl = _deepLinksTrackingService.OpenUrl;

            var authRequest = new AuthenticationRequest
            {
                clientVersion = _serverSettings.GetClientVersionForServer(),
                isNewClient = 1,
                randomSeed = _randomBean.Seed,
                deviceInfo = deviceInfo,
                userId = authenticationData.UserId,
                oAuthType = authenticationData.AuthType.ToString(),
                oAuthToken = authenticationData.AuthToken,
                method_join = authenticationData.LoginData.GetNativeSource(),
                refreshToken = authenticationData.RefreshToken,
                appsflyerId = _appsFlyer.AppsFlyerId,
                autoConnected = authenticationData.LoginData.AutoConnected,
                mobileOrigin = new MobileOriginRequestData
                {
                    invokeEvent = new InvokeEventRequestData
                    {
                        url = deepLinkUrl
                    }
                },
                timezone = BB.Utils.TimeFormatter.ToSignedHoursAndMinutesString(
                    TimeZoneInfo.Local.GetUtcOffset(DateTime.Now)),
                fbConnect = CreateFbConnectData(authenticationData),
                userInfo = _userInfoProvider.GetUserInfo()
            };

            // Composers mutate authRequest in place, and their order matters. The return value of
            // UpdateAsync is only awaited, not used.
            foreach (var composer in _authRequestComposers)
                await composer.UpdateAsync(authRequest, token);

            return authRequest;
        }

        /// <summary>
        /// Combines the login's method string with its FeatureId. For example,
        /// CreateFeaturedSystem(12) yields method "fsPopup12" and featureId 12, while a plain
        /// LoginScreen source yields "loginScreen" and 0.
        /// </summary>
        private static FbConnectData CreateFbConnectData(AuthenticationData authenticationData)
        {
            var data = authenticationData.LoginData;

            return new FbConnectData
            {
                method = data.GetMethod(),
                featureId = data.FeatureId
            };
        }
    }
}
