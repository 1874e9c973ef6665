/*
 * Builds the support page URL by appending query arguments to the configured support link. User,
 * session and tier details come from services that each TryAdd helper resolves with TryResolve at
 * call time, so the URL reflects whatever session exists when GetUri runs. The error code, log id
 * and device details follow. Without a game session the user id falls back to the last stored user
 * id. Without a server session the session id falls back to a random GUID marked with a leading @.
 */
using BB.Device;
using BB.Features.Communication;
using BB.Features.OneReward;
using BB.Features.Settings;
using BB.Features.User.Models;
using Core.Http;
using Ioc;

namespace BB.Features.Support
{
    public class SupportUriProvider : ISupportUriProvider
    {
        private readonly IContainer _container;
        private readonly IDeviceInfo _deviceInfo;
        private readonly ApplicationSettings _applicationSettings;
        private readonly ISupportSettings _supportSettings;

        public SupportUriProvider(
            IContainer container, 
            IDeviceInfo deviceInfo, 
            ApplicationSettings applicationSettings,
            ISupportSettings supportSettings)
        {
            _container = container;
            _deviceInfo = deviceInfo;
            _applicationSettings = applicationSettings;
            _supportSettings = supportSettings;
        }

        public string GetUri(int errorCode, string logId)
        {
            var queryBuilder = new UriQueryBuilder(_supportSettings.Link);

            TryAddUserInfo(queryBuilder);
            TryAddSessionInfo(queryBuilder);
            TryAddTrsInfo(queryBuilder);

            // errorCode is added only when positive, so the default 0 from OpenSupportPageCommand
            // leaves it out.
            queryBuilder.AppendArgumentIf(errorCode > 0, "errorCode", errorCode);
            // log_id is appended even when the log send failed and the id is empty.
            queryBuilder.AppendArgument("log_id", logId);
            queryBuilder.AppendArgument("os_version", _deviceInfo.OsVersion);
            queryBuilder.AppendArgument("device", _deviceInfo.ServerPlatformName);
            queryBuilder.AppendArgument("device_model", _deviceInfo.DeviceName);
            queryBuilder.AppendArgument("device_type", _deviceInfo.ClientDeviceType);
            queryBuilder.AppendArgument("build", _deviceInfo.ClientVersion);

            return queryBuilder.Build();
        }

        private void TryAddUserInfo(UriQueryBuilder queryBuilder)
        {
            var gameSession = _container.TryResolve<GameSession>();
            
            TryAddUserId(queryBuilder, gameSession);
            TryAddUserName(queryBuilder, gameSession);

            if (gameSession != null)
            {
                queryBuilder.AppendArgument("fb_id", gameSession.SocialNetworkId);

                var profile = gameSession.UserProfile;
                // The address is read only when both flags hold, so a profile without an email
                // adds no email_field.
                queryBuilder.AppendArgumentIf(profile.HasEmail && profile.Email.HasAddress,
                    "email_field", profile.Email.Address);
            }
        }

        private void TryAddSessionInfo(UriQueryBuilder queryBuilder)
        {
            var serverSessionInfo = _container.TryResolve<ServerSession>();
            // Example: with no server session the value is @ followed by 32 hex digits in N
            // format, and it differs on every call.
            var sessionId = serverSessionInfo != null ? serverSessionInfo.SessionId : $"@{System.Guid.NewGuid():N}";

            queryBuilder.AppendArgument("session_id", sessionId);
        }

        private void TryAddTrsInfo(UriQueryBuilder queryBuilder)
        {
            var oneRewardService = _container.TryResolve<IOneRewardService>();
            
            if (oneRewardService != null)
            {
                queryBuilder.AppendArgument("trs_tier", oneRewardService.Tier);
            }
        }

        private void TryAddUserId(UriQueryBuilder queryBuilder, GameSession gameSession)
        {
            if (gameSession != null)
            {
                queryBuilder.AppendArgument("buffalo_id", gameSession.UserProfile.UserId);
            }
            else
            {
                // Used only when no game session is resolved; a null stored id adds no buffalo_id
                // at all.
                var userId = _applicationSettings.LastUserId.Value;
                if (userId != null)
                {
                    queryBuilder.AppendArgument("buffalo_id", userId);
                }
            }
        }

        private void TryAddUserName(UriQueryBuilder queryBuilder, GameSession gameSession)
        {
            var authenticatedSession = _container.TryResolve<AuthenticatedSession>();
            // The name is sent only when a game session and an authenticated session both exist
            // and the latter reports support for user names.
            if (gameSession != null && authenticatedSession != null && authenticatedSession.SupportsUserName)
            {
                queryBuilder.AppendArgument("name_field", gameSession.UserProfile.UserName);
            }
        }
    }
}
