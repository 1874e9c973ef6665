/*
 * Builds the connection settings for the OneConnect client from three dynamic configuration keys
 * (client id, base URL and refresh-token URL) plus a platform name derived from the device info.
 * Build queries the configuration on every call rather than reading it once in the constructor.
 */
namespace BB.Features.OneConnect
{
    using BB.Device;
    using BB.Features.OneConnect.Model;
    
    using global::DynamicConfig;
    
    using global::OneConnect;
    
    public class OneConnectSettingsBuilder
    {
        /// <summary>
        /// Fixed language passed to every settings object; it is not read from configuration.
        /// </summary>
        private const string Language = "en";
        
        private readonly IDynamicConfig _dynamicConfig;
        private readonly IDeviceInfo _deviceInfo;
        
        public OneConnectSettingsBuilder(IDynamicConfig dynamicConfig, IDeviceInfo deviceInfo)
        {
            _dynamicConfig = dynamicConfig;
            _deviceInfo = deviceInfo;
        }

        public OneConnectSettings Build()
        {
            var clientId = _dynamicConfig.Get<string>("one_connect:client_id");
            var baseUrl = _dynamicConfig.Get<string>("one_connect:base_url");
            var refreshTokenUrl = _dynamicConfig.Get<string>("one_connect:refresh_token_url");
            var platform = OnePlatformUtilities.GetOnePlatformTypeName(_deviceInfo);

            return new OneConnectSettings(baseUrl, clientId, platform, refreshTokenUrl, Language);
        }
    }
}
