/*
 * Drives the total win meter in the top bar. Each UpdateWinIndicator event carries win indicator
 * data and rollup info. Non-empty data plays the rollup sound and animates the meter, and then
 * WinIndicatorUpdated is raised back on the aggregator. UpdateState shows or hides the meter from
 * the top UI state, and Dispose removes the aggregator subscription.
 */
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Ui.Top.Presenters.Common;
using BB.Slots.Common.Ui.Top.States;
using BB.Slots.Common.Ui.WinMeter;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Top.Presenters.V1
{
    internal class TotalWinMeterV1Presenter : AbstractTopUiV1Presenter<ControlNode>
    {
        private readonly MachineEventsAggregator _aggregator;
        private readonly IMachineSoundModel _soundModel;

        public TotalWinMeterV1Presenter(
            ControlNode container,
            IFramePulse framePulse,
            MachineEventsAggregator aggregator,
            IMachineSoundModel soundModel) : base(container, null)
        {
            _aggregator = aggregator;
            _soundModel = soundModel;
            _aggregator.UpdateWinIndicator.Subscribe(AnimateTotalWin);
            // The meter animates this presenter's own container, the same node that UpdateState
            // switches between states.
            TotalWinMeter = new TotalWinMeter(framePulse, Container);
        }

        public ITotalWinMeter TotalWinMeter { get; }

        /// <summary>
        /// WinIndicatorUpdated is raised on both paths, after the meter finishes or right away when
        /// the data is empty. Listeners therefore always get a reply.
        /// </summary>
        private async void AnimateTotalWin(
            System.Tuple<WinIndicatorData, RollupInfo> winResultInfo)
        {
            var createInfo = winResultInfo.Item1;
            if (createInfo != WinIndicatorData.Empty)
            {
                var rollupInfo = winResultInfo.Item2;
                // The rollup sound loops during the meter animation. Nothing here stops it.
                _soundModel.GetCustomSound(winResultInfo.Item2.SoundName).Play(true);
                // Passes the from, to and goal values with the rollup's duration, and the raise
                // below waits until this animation finishes.
                await TotalWinMeter.AnimateProgressAsync(createInfo.AnimateFrom, createInfo.AnimateTo,
                    createInfo.AnimateGoal, rollupInfo.Duration);
            }

            _aggregator.WinIndicatorUpdated.Raise();
        }

        public override void UpdateState(TopUiState state)
        {
            // Any state that is not visible returns the container to "default" rather than a
            // separate hide state.
            Container.ToState(state.TotalWinMeterState.IsVisible
                ? "show"
                : "default");
        }

        public override void Dispose()
        {
            _aggregator.UpdateWinIndicator.Unsubscribe(AnimateTotalWin);
        }
    }
}
