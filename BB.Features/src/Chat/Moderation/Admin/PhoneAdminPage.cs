/*
 * Admin page that adds device type, client build and the server session token as query arguments,
 * after the chat session token the base class appends. The values are read each time a URL is
 * built, so a session token that has changed is picked up by the next call.
 */
using System.Collections.Generic;
using BB.Device;
using BB.Features.Chat.Communication;
using BB.Features.Communication;
using BB.Networking;

namespace BB.Features.Chat.Moderation.Admin
{
    internal class PhoneAdminPage : AdminPageBase
    {
        private readonly ServerSession _serverSession;
        private readonly IDeviceInfo _deviceInfo;
        private readonly IServerSettings _serverSettings;

        public PhoneAdminPage(
            UriResolver uriResolver,
            IChatApi chatApi,
            ServerSession serverSession,
            IDeviceInfo deviceInfo,
            IServerSettings serverSettings
        ) : base(uriResolver, chatApi)
        {
            _serverSession = serverSession;
            _deviceInfo = deviceInfo;
            _serverSettings = serverSettings;
        }

        protected override Dictionary<string, string> GetArguments()
        {
            return new Dictionary<string, string>
            {
                {"device", _deviceInfo.ClientDeviceType},
                {"build", _serverSettings.ClientVersionForServer},
                {"token", _serverSession.Token}
            };
        }
    }
}
