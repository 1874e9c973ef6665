/*
 * Supplies the support base URI from the dynamic config key "links:support" instead of a fixed
 * address.
 */
using BB.Device;
using Ioc;


namespace BB.Features.Support
{
    public class FromDynamicConfigSupportUriProvider : SupportUriProviderBase
    {
        private readonly string _baseUri;

        public FromDynamicConfigSupportUriProvider(IContainer container, IDeviceInfo deviceInfo, global::DynamicConfig.IDynamicConfig dynamicConfig)
            : base(container, deviceInfo)
        {
            // Read once at construction, so a config change made later does not reach this
            // provider.
            _baseUri = dynamicConfig.Get<string>("links:support");
        }

        protected override string BaseUri => _baseUri;
    }
}
