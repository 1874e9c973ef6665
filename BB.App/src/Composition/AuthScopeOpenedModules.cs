/*
 * Supplies the composition modules for an authenticated scope being opened: analytics, the
 * one-reward service and loading monitoring. Unlike the static module lists, this one carries
 * constructor state, the dynamic config and the loading-monitoring processors. It passes both on
 * to a new FeaturesLoadingMonitoringModule each time Modules is enumerated.
 */
using System.Collections.Generic;
using BB.Features;
using BB.Features.Analytics.Composition;
using BB.Features.Composition.Infra;
using BB.Features.FrameRateMonitoring.Composition;
using BB.Features.LoadingMonitoring;
using BB.Features.LoadingMonitoring.Composition;
using BB.Features.OneReward.Composition;
using DynamicConfig;

namespace BB.App.Composition
{
    public class AuthScopeOpenedModules : IModules
    {
        private readonly IDynamicConfig _dynamicConfig;
        /// <summary>
        /// Stored as the same array reference the constructor received and handed unchanged to
        /// every FeaturesLoadingMonitoringModule it creates.
        /// </summary>
        private readonly ILoadingMonitoringProcessor[] _monitoringProcessors;

        public AuthScopeOpenedModules(IDynamicConfig dynamicConfig, ILoadingMonitoringProcessor[] monitoringProcessors)
        {
            _dynamicConfig = dynamicConfig;
            _monitoringProcessors = monitoringProcessors;
        }

        public IEnumerable<ICompositionModule> Modules
        {
            get
            {
                yield return new AnalyticsAuthModule();
                yield return new OneRewardServiceModule();
                yield return new FeaturesLoadingMonitoringModule(_dynamicConfig, _monitoringProcessors);
            }
        }
    }
}
