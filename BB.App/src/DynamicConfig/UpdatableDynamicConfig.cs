/*
 * Wraps the current config so it can be replaced: SetDynamicConfig swaps the inner config and
 * raises the aggregator's Updated event, and every read forwards to whichever config is current.
 * Until the first SetDynamicConfig the inner config is null, so reads throw; IsInitialized reports
 * whether one has been set.
 */
using System.Collections.Generic;
using BB.DynamicConfig;
using DynamicConfig;

namespace BB.App.DynamicConfig
{
    public sealed class UpdatableDynamicConfig : IUpdatableDynamicConfig, IDynamicConfig, IUpdatableDynamicConfigStorage
    {
        private readonly DynamicConfigEventAggregator _dynamicConfigEventAggregator;
        private IDynamicConfig _dynamicConfig;

        public UpdatableDynamicConfig(DynamicConfigEventAggregator dynamicConfigEventAggregator)
        {
            _dynamicConfigEventAggregator = dynamicConfigEventAggregator;
        }

        public bool IsInitialized => _dynamicConfig != null;

        public void SetDynamicConfig(IDynamicConfig dynamicConfig)
        {
            // Assigned before the event is raised, so handlers that read through this wrapper
            // already see the new config.
            _dynamicConfig = dynamicConfig;
            _dynamicConfigEventAggregator.Updated.Raise(dynamicConfig);
        }

        public IEnumerable<string> AllKeys => _dynamicConfig.AllKeys;

        public void Build(DynamicConfigOptions options)
        {
            _dynamicConfig.Build(options);
        }

        public T Get<T>(string keyPath)
        {
            return _dynamicConfig.Get<T>(keyPath);
        }

        public TItem[] GetArrayOf<TItem>(string keyPath)
        {
            return _dynamicConfig.GetArrayOf<TItem>(keyPath);
        }

        public bool TryGet<T>(string keyPath, out T value)
        {
            return _dynamicConfig.TryGet(keyPath, out value);
        }
    }
}
