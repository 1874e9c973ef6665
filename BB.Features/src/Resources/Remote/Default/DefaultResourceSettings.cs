/*
 * Holds three persisted settings for default resource extraction: whether extraction is enabled,
 * whether extracted resources are in use, and a map hash. The enabled flag gates the use flag:
 * disabling extraction clears it, the UseExtracted getter requires both flags, and the setter
 * throws while extraction is disabled. A cache-cleaned event resets all three until Dispose
 * unsubscribes.
 */
using System;
using BB.Features.Resources.Remote.Default;
using BB.Features.Settings;
using BB.Features.Storage.Cache;

namespace BB.Features.Resources.Remote.Default
{
    public sealed class DefaultResourceSettings : IDefaultResourceSettings, IDisposable
    {
        private readonly ICacheCleanedEventDispatcher _cacheCleanedEventDispatcher;
        private readonly SettingProperty<bool> _extractionEnabledSetting;
        private readonly SettingProperty<bool> _useExtractedSetting;
        private readonly SettingProperty<string> _mapHashSetting;

        public DefaultResourceSettings(PropertyProvider propertyProvider,
            ICacheCleanedEventDispatcher cacheCleanedEventDispatcher)
        {
            _cacheCleanedEventDispatcher = cacheCleanedEventDispatcher;
            _extractionEnabledSetting = propertyProvider.GetOrCreateProperty("DefaultResourceExtractionEnabled", false);
            _useExtractedSetting = propertyProvider.GetOrCreateProperty("DefaultResourceUseExtracted", false);
            _mapHashSetting = propertyProvider.GetOrCreateProperty("DefaultResourceMapHash", string.Empty);
            
            _cacheCleanedEventDispatcher.CacheCleaned += OnCacheCleaned;
        }

        public bool ExtractionEnabled
        {
            get => _extractionEnabledSetting.Value;
            set
            {
                _extractionEnabledSetting.Value = value;
                if (!value)
                {
                    _useExtractedSetting.Value = false;
                }
            }
        }

        public bool UseExtracted
        {
            // Reads as true only while extraction is also enabled, so a stored true is ignored
            // once extraction is off.
            get => _extractionEnabledSetting.Value && _useExtractedSetting.Value;
            set
            {
                ThrowIfExtractionDisabled();
                
                _useExtractedSetting.Value = value;
            }
        }
        
        /// <summary>
        /// True exactly when extraction is enabled but extracted resources are not yet in use. For
        /// example, enabled=true with used=false gives true, while enabled=false gives false
        /// whatever the use flag holds.
        /// </summary>
        public bool ExtractionRequired => _extractionEnabledSetting.Value && !_useExtractedSetting.Value;

        public string MapHash
        {
            get => _mapHashSetting.Value;
            set => _mapHashSetting.Value = value;
        }

        public void Dispose() 
            => _cacheCleanedEventDispatcher.CacheCleaned -= OnCacheCleaned;

        private void ThrowIfExtractionDisabled()
        {
            if (!_extractionEnabledSetting.Value)
            {
                throw new InvalidOperationException($"Default resource extraction is not enabled");
            }
        }

        private void OnCacheCleaned()
        {
            // Because the enabled flag is reset too, extraction stays off until something sets
            // ExtractionEnabled again.
            _extractionEnabledSetting.Value = false;
            _useExtractedSetting.Value = false;
            _mapHashSetting.Value = string.Empty;
        }
    }
}
