/*
 * Maps RPC paths to timeouts read from the "http:custom_timeouts" dynamic-config array and
 * reparses the map on every config update. BingoBlitzHttpClientConfigurator queries it with the
 * RPC method name. Dispose removes the event subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.DynamicConfig;
using DynamicConfig;

namespace BB.Features.Communication
{
    public class CustomTimeoutsProvider : ICustomTimeoutsProvider, IDisposable
    {
        /// <summary>
        /// Stays null until the first successful parse, which lets TryGetValue tell "no config yet"
        /// apart from "no entry for this path".
        /// </summary>
        private Dictionary<string, int> _map;
        private readonly DynamicConfigEventAggregator _eventAggregator;

        public CustomTimeoutsProvider(
            IUpdatableDynamicConfig updatableDynamicConfig,
            DynamicConfigEventAggregator eventAggregator
        )
        {
            _eventAggregator = eventAggregator;
            _eventAggregator.Updated.Subscribe(OnDynamicConfigUpdated);

            if (updatableDynamicConfig.IsInitialized)
            {
                ParseTimeouts(updatableDynamicConfig);
            }
        }

        public void Dispose()
        {
            _eventAggregator.Updated.Unsubscribe(OnDynamicConfigUpdated);
        }

        public bool TryGetValue(string path, out int timeout)
        {
            if (_map == null)
            {
                // -1 is returned only alongside false, so callers have to check the result rather
                // than use the value.
                timeout = -1;
                return false;
            }

            return _map.TryGetValue(path, out timeout);
        }

        private void ParseTimeouts(IDynamicConfig dynamicConfig)
        {
            var dictArr = dynamicConfig.GetArrayOf<Dictionary<object, object>>("http:custom_timeouts");
            // Each "timeout" must unbox to exactly int; a boxed long or double throws here.
            // Duplicate paths also throw, and either failure keeps the old map.
            _map = dictArr.ToDictionary(x => (string) x["path"], x => (int) x["timeout"]); 
        }

        private void OnDynamicConfigUpdated(IDynamicConfig dynamicConfig)
        {
            ParseTimeouts(dynamicConfig);
        }
    }
}
