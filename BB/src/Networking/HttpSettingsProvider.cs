/*
 * Supplies core HTTP settings by asking the fallback factory on every call, so the settings object
 * is looked up afresh rather than cached.
 */
using Core.Http;

namespace BB.Networking
{
	public class HttpSettingsProvider : IHttpSettingsProvider
    {
        private readonly FactoryWithFallback<IClientHttpSettings> _settingsResolver;

        public HttpSettingsProvider(FactoryWithFallback<IClientHttpSettings> settingsResolver)
        {
            _settingsResolver = settingsResolver;
        }
        
        public HttpSettings GetHttpSettings() => _settingsResolver.Get().CoreHttpSettings;
    }
}
