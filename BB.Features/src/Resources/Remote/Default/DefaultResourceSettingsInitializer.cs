/*
 * Copies the dynamic config flag 'remote_assets:extract_default' into the default resource
 * settings' ExtractionEnabled. That setter clears UseExtracted when given false, so a disabled
 * flag also stops use of resources that were already extracted.
 */
using BB.Features.Resources.Remote.Default;
using DynamicConfig;

namespace BB.Features.Resources.Remote.Default
{
    internal sealed class DefaultResourceSettingsInitializer : IDefaultResourceSettingsInitializer
    {
        private readonly IDynamicConfig _dynamicConfig;
        private readonly IDefaultResourceSettings _defaultResourceSettings;

        public DefaultResourceSettingsInitializer(IDynamicConfig dynamicConfig, 
            IDefaultResourceSettings defaultResourceSettings)
        {
            _dynamicConfig = dynamicConfig;
            _defaultResourceSettings = defaultResourceSettings;
        }
        
        #region IDefaultResourceSettingsInitializer members

        public void Initialize() 
            => _defaultResourceSettings.ExtractionEnabled = _dynamicConfig.Get<bool>("remote_assets:extract_default");

        #endregion
    }
}
