/*
 * Supplies a fixed support page address as the base URI, so support links get their query
 * arguments from the shared base class.
 */
using BB.Device;
using Ioc;

namespace BB.Features.Support
{
    public class DefaultSupportUriProvider : SupportUriProviderBase
    {
        public DefaultSupportUriProvider(IContainer container, IDeviceInfo deviceInfo) : base(container, deviceInfo)
        {
        }

        protected override string BaseUri => "https://support.example/support_main.do?deptID=16071";
    }
}
