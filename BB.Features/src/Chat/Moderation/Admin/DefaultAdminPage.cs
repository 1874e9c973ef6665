/*
 * Admin page whose only extra query argument is the device's server platform name, appended after
 * the base class's session token.
 */
using System.Collections.Generic;
using BB.Device;
using BB.Features.Chat.Communication;
using BB.Networking;

namespace BB.Features.Chat.Moderation.Admin
{
    internal class DefaultAdminPage : AdminPageBase
    {
        private readonly IDeviceInfo _deviceInfo;

        public DefaultAdminPage(
            UriResolver uriResolver,
            IChatApi chatApi,
            IDeviceInfo deviceInfo
        ) : base(uriResolver, chatApi)
        {
            _deviceInfo = deviceInfo;
        }

        protected override Dictionary<string, string> GetArguments()
        {
            return new Dictionary<string, string>
            {
                {"platform", _deviceInfo.ServerPlatformName}
            };
        }
    }
}
