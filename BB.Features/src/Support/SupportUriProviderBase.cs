/*
 * Builds a support page URI by starting from the subclass's BaseUri and appending query arguments.
 * User, session and tier values come from services resolved from the container at call time, so
 * each one is added only when its service is registered. Error and log details and device
 * information from IDeviceInfo follow. BaseUri is read on every GetUri call, after the subclass
 * constructor has run, so subclasses may set it in their own constructors.
 */
using System;
using BB.Device;
using BB.Features.Communication;
using BB.Features.OneReward;
using Core.Http;
using Ioc;


namespace BB.Features.Support
{
    public abstract class SupportUriProviderBase : ISupportUriProvider
    {
        private readonly IContainer _container;

        private readonly IDeviceInfo _deviceInfo;

        protected abstract string BaseUri { get; }

        protected SupportUriProviderBase(IContainer container, IDeviceInfo deviceInfo)
        {
            _container = container;
            _deviceInfo = deviceInfo;
        }

        /// <summary>
        /// Arguments are appended in a fixed order: user, session, tier, error, log id, then device
        /// fields. errorCode is added only when positive, so 0 or -1 leaves it out, while log_id is
        /// always appended, even when null.
        /// </summary>
        public string GetUri(int errorCode, string logId)
        {
            UriQueryBuilder queryBuilder = new UriQueryBuilder(BaseUri, false);

            TryAddUserInfo(queryBuilder);
            TryAddSessionInfo(queryBuilder);
            TryAddTrsInfo(queryBuilder);

            queryBuilder.AppendArgumentIf(errorCode > 0, "errorCode", errorCode);
            queryBuilder.AppendArgument("log_id", logId);

            queryBuilder.AppendArgument("os_version", _deviceInfo.OsVersion);
            queryBuilder.AppendArgument("device", _deviceInfo.ServerPlatformName);
            queryBuilder.AppendArgument("device_model", _deviceInfo.DeviceName);
            queryBuilder.AppendArgument("device_type", _deviceInfo.ClientDeviceType);
            queryBuilder.AppendArgument("build", _deviceInfo.ClientVersion);

            return queryBuilder.Build();
        }

        /// <summary>
        /// Adds user arguments only when both GameSession and AuthenticatedSession resolve; if
        /// either is missing, no user argument is added at all.
        /// </summary>
        private void TryAddUserInfo(UriQueryBuilder queryBuilder)
        {
            GameSession gameSession = _container.TryResolve<GameSession>();
            AuthenticatedSession authenticatedSession = _container.TryResolve<AuthenticatedSession>();
            if (gameSession != null && authenticatedSession != null)
            {
                queryBuilder.AppendArgument("buffalo_id", gameSession.UserProfile.UserId);
                queryBuilder.AppendArgument("fb_id", gameSession.SocialNetworkId);

                if (authenticatedSession.SupportsUserName)
                {
                    queryBuilder.AppendArgument("name_field", gameSession.UserProfile.UserName);
                }

                Features.User.Models.UserProfileModel userProfile = gameSession.UserProfile;
                // Email is appended only when the profile has an email and that email has an
                // address.
                queryBuilder.AppendArgumentIf(userProfile.HasEmail && userProfile.Email.HasAddress, "email_field", userProfile.Email.Address);
            }
        }

        private void TryAddSessionInfo(UriQueryBuilder queryBuilder)
        {
            ServerSession serverSession = _container.TryResolve<ServerSession>();
            // Without a server session, a new GUID in "N" format (32 hex digits, no hyphens)
            // prefixed with "@" is used, so session_id is always present but differs on each call.
            string sessionId = serverSession != null ? serverSession.SessionId : String.Format("@{0:N}", Guid.NewGuid());
            queryBuilder.AppendArgument("session_id", sessionId);
        }

        private void TryAddTrsInfo(UriQueryBuilder queryBuilder)
        {
            // The tier argument is skipped entirely when no reward service is registered.
            IOneRewardService trsService = _container.TryResolve<IOneRewardService>();
            if (trsService != null)
            {
                queryBuilder.AppendArgument("trs_tier", trsService.Tier);
            }
        }
    }
}
