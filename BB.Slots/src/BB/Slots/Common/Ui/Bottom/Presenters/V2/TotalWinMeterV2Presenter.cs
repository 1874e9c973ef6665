/*
 * Runs the V2 total-win meter from UpdateWinIndicator events and ignores BottomUiState. Each event
 * plays the rollup's custom sound and awaits the meter animation, then raises WinIndicatorUpdated.
 * The subscription made in the constructor is removed in Dispose.
 */
using System;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Ui.Bottom.Presenters.Common;
using BB.Slots.Common.Ui.Bottom.States;
using BB.Slots.Common.Ui.WinMeter;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V2
{
    internal class TotalWinMeterV2Presenter : Presenters.Common.IBottomUiPresenter
    {
        public ITotalWinMeter TotalWinMeter { get; }

        private readonly IMachineSoundModel _soundModel;
        private readonly MachineEventsAggregator _aggregator;

        public TotalWinMeterV2Presenter(ContainerNode winMeterContainer,
                                        IFramePulse framePulse,
                                        IMachineSoundModel soundModel,
                                        MachineEventsAggregator aggregator)
        {
            _soundModel = soundModel;
            _aggregator = aggregator;

            _aggregator.UpdateWinIndicator.Subscribe(AnimateTotalWin);

            // Without a container, the empty meter instance is used, so callers can use
            // TotalWinMeter the same way with or without a container.
            TotalWinMeter = winMeterContainer == null
                ? EmptyTotalWinMeter.Instance
                : new TotalWinMeter(framePulse, winMeterContainer);
        }

        public void UpdateState(BottomUiState state)
        {
        
        }

        private async void AnimateTotalWin(Tuple<WinIndicatorData, RollupInfo> winResultInfo)
        {
            var winIndicatorData = winResultInfo.Item1; 
            // Empty data skips the sound and the animation but still reaches WinIndicatorUpdated,
            // so code waiting on that event is released either way.
            if (winIndicatorData != WinIndicatorData.Empty)
            {
                var rollupInfo = winResultInfo.Item2;

                // Play win sounds
                var sound = _soundModel.GetCustomSound(winResultInfo.Item2.SoundName);
                sound.Play(true);

                // Animates from AnimateFrom to AnimateTo toward AnimateGoal over the rollup
                // duration; the completion event is raised only after this finishes.
                await TotalWinMeter.AnimateProgressAsync(winIndicatorData.AnimateFrom, winIndicatorData.AnimateTo,
                    winIndicatorData.AnimateGoal, rollupInfo.Duration);
            }
            _aggregator.WinIndicatorUpdated.Raise();
        }

        public void Adjust()
        {
            
        }

        public void Dispose()
        {
            _aggregator.UpdateWinIndicator.Unsubscribe(AnimateTotalWin);
        }
    }
}
