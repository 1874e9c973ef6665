/*
 * Resets the unified progressive each time a pick game ends. OnInitialize subscribes Reset to
 * PickGameEnded, and OnDispose removes that subscription. On each pick-game end, Reset checks that
 * a progressive exists and that its level changed or its counter decreased. Only then does it read
 * the current data for the active bet's index and pass it to the progressive's ResetAsync.
 */
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Services;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services;
using BB.Slots.Common.Info;

namespace BB.Slots.Machines.Game970.Components
{
    internal class AgentBaconProgressiveResetComponent : FrameworkSlotComponentBase
    {
        private readonly MachineEventsAggregator _aggregator;
        private readonly IBettingManager _bettingManager;
        private readonly IUnifiedProgressiveProvider _progressiveProvider;
        private readonly IPersonalProgressiveDataProvider _progressiveLevelProvider;
        private readonly IUnifiedProgressiveDataProvider _progressiveDataProvider;

        public AgentBaconProgressiveResetComponent(MachineEventsAggregator aggregator, 
            IUnifiedProgressiveDataProvider progressiveDataProvider,
            IBettingManager bettingManager, 
            IPersonalProgressiveDataProvider progressiveLevelProvider, IUnifiedProgressiveProvider progressiveProvider)
        {
            _aggregator = aggregator;
            _progressiveDataProvider = progressiveDataProvider;
            _bettingManager = bettingManager;
            _progressiveLevelProvider = progressiveLevelProvider;
            _progressiveProvider = progressiveProvider;
        }
        
        protected override void OnInitialize()
        {
            base.OnInitialize();
            _aggregator.PickGameEnded.Subscribe(Reset);
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();   
            _aggregator.PickGameEnded.Unsubscribe(Reset);
        }
        
        private void Reset()
        {
            // With no progressive present nothing happens. With a progressive present, a reset
            // also needs either a level change or a decreased counter.
            if (_progressiveProvider.HasProgressive && 
                (_progressiveLevelProvider.IsProgressiveLevelChanged || _progressiveDataProvider.IsCounterDecreased))
            {
                // The bet index is read from the active bet at the moment the pick game ends, so a
                // bet change before that point is reflected in the data.
                var updatedData = _progressiveDataProvider.GetCurrentData(0, _bettingManager.ActiveBet.Index);
                _progressiveProvider.Progressive.ResetAsync(updatedData);
            }
        } 
    }
}
