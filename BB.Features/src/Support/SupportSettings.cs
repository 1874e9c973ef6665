/*
 * Holds the support page link, starting from a built-in default and replaced with the
 * links:support value on each dynamic config update reported by the aggregator. The subscription
 * made in the constructor stays active until Dispose, and before the first update Link returns the
 * default.
 */
using System;
using BB.DynamicConfig;
using DynamicConfig;

namespace BB.Features.Support
{
    public class SupportSettings : ISupportSettings, IDisposable
    {
        public string Link => _link;

        private readonly DynamicConfigEventAggregator _dynamicConfigEventAggregator;
        
        private string _link  = "https://support.example/help_main.do?deptID=16071";
        
        public SupportSettings(DynamicConfigEventAggregator dynamicConfigEventAggregator)
        {
            _dynamicConfigEventAggregator = dynamicConfigEventAggregator;
            _dynamicConfigEventAggregator.Updated.Subscribe(OnDynamicConfigUpdated);
        }
        
        public void Dispose()
        {
            _dynamicConfigEventAggregator.Updated.Unsubscribe(OnDynamicConfigUpdated);
        }

        private void OnDynamicConfigUpdated(IDynamicConfig dynamicConfig)
        {
            _link = dynamicConfig.Get<string>("links:support");
        }
    }
}
