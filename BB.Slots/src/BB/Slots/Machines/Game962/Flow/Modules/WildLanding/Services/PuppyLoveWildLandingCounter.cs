/*
 * Holds one flag, WasFeatureShown, which callers raise with SetShown and which is cleared each
 * time the aggregator signals BonusSpinsStarted; Dispose removes the subscription made in the
 * constructor.
 */
using System;
using BB.Slots.Common.Flow;

namespace BB.Slots.Machines.Game962.Flow.Modules.WildLanding.Services
{
    internal class PuppyLoveWildLandingCounter : IPuppyLoveWildLandingCounter, IDisposable
    {
        public bool WasFeatureShown { get; private set; }

        private readonly MachineEventsAggregator _aggregator;

        public PuppyLoveWildLandingCounter(MachineEventsAggregator aggregator)
        {
            _aggregator = aggregator;
            // The reset handler stays attached for the whole life of this instance, until Dispose
            // unsubscribes it.
            _aggregator.BonusSpinsStarted.Subscribe(OnBonusSpinsStarted);
        }
        
        public void SetShown()
        {
            WasFeatureShown = true;
        }

        private void OnBonusSpinsStarted()
        {
            WasFeatureShown = false;
        }

        public void Dispose()
        {
            _aggregator.BonusSpinsStarted.Unsubscribe(OnBonusSpinsStarted);
        }
    }
}
