/*
 * Adds a device-info block to a session-carrying request.
 */
using BB.Features.Communication.Authentication.Dto;

namespace BB.Features.Communication.Common.Model
{
    public class DeviceInfoRequestBase : AuthenticatedRequestBase
    {
        public DeviceInfoDto deviceInfo;
    }
}
