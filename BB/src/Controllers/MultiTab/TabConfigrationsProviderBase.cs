/*
 * Stores one TabConfiguration per tab key, filled by subclasses through AddConfiguration, where a
 * repeated key replaces the earlier entry. Get indexes the dictionary directly, so an unregistered
 * key throws KeyNotFoundException instead of falling back to a default.
 */
using System.Collections.Generic;

namespace BB.Controllers.MultiTab
{
    public abstract class TabConfigrationsProviderBase<TTabKey> : ITabConfigurationsProvider<TTabKey>
    {
        private readonly Dictionary<TTabKey, TabConfiguration> _configurations;

        protected TabConfigrationsProviderBase()
        {
            _configurations = new Dictionary<TTabKey, TabConfiguration>();
        }

        public TabConfiguration Get(TTabKey tabKey)
        {
            return _configurations[tabKey];
        }

        protected void AddConfiguration(TTabKey tabKey, TabConfiguration tabConfiguration)
        {
            _configurations[tabKey] = tabConfiguration;
        }
    }
}
