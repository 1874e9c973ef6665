/*
 * Keeps a list of extra HTTP headers read from the "http:custom_headers" dynamic-config array. It
 * reparses the list whenever the config update event fires. The constructor subscribes to that
 * event and Dispose unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.DynamicConfig;
using DynamicConfig;

namespace BB.Features.Communication
{
    public class CustomHeadersProvider : ICustomHeadersProvider, IDisposable
    {
        private readonly DynamicConfigEventAggregator _eventAggregator;
        /// <summary>
        /// Starts empty, so GetHeaders returns no headers until the config is initialized or
        /// updated.
        /// </summary>
        private IEnumerable<KeyValuePair<string, string>> _headers = Enumerable.Empty<KeyValuePair<string, string>>();

        public CustomHeadersProvider(
            IUpdatableDynamicConfig updatableDynamicConfig,
            DynamicConfigEventAggregator eventAggregator
        )
        {
            _eventAggregator = eventAggregator;
            _eventAggregator.Updated.Subscribe(OnDynamicConfigUpdated);

            if (updatableDynamicConfig.IsInitialized)
            {
                ParseHeaders(updatableDynamicConfig);
            }
        }

        public void Dispose()
        {
            _eventAggregator.Updated.Unsubscribe(OnDynamicConfigUpdated);
        }

        private void OnDynamicConfigUpdated(IDynamicConfig dynamicConfig)
        {
            ParseHeaders(dynamicConfig);
        }

        public IEnumerable<KeyValuePair<string, string>> GetHeaders()
        {
            return _headers;
        }

        private void ParseHeaders(IDynamicConfig dynamicConfig)
        {
            var dictArr = dynamicConfig.GetArrayOf<Dictionary<object, object>>("http:custom_headers");
            // Every entry needs string "key" and "value" entries. A missing entry, a non-string
            // value or a duplicate key throws before the assignment, so the previous headers stay
            // in place.
            _headers = dictArr.ToDictionary(x => (string) x["key"], x => (string) x["value"]); 
        }
    }
}
