/*
 * Adapts an ITotalWinMeter to the pick-game widget interface. SetValue moves the amount and
 * progress straight to AnimateTo measured against AnimateGoal. UpdateValueAsync animates progress
 * from AnimateFrom to AnimateTo over the set duration, which is DefaultProgressDuration unless the
 * constructor gets another value.
 */
namespace BB.Slots.Features.PickGames.Common.Views.Widgets
{
    using System.Threading.Tasks;
    using BB.Slots.Common.Flow.Modules.Common.Data;
    using BB.Slots.Common.Ui.WinMeter;

    public class WinMeterWidget : IPickGameWidget<WinIndicatorData>
    {
        private const int DefaultProgressDuration = 1000;

        private readonly ITotalWinMeter      _winMeter;
        private readonly int                 _progressDuration;

        public WinMeterWidget(ITotalWinMeter winMeter, int progressDuration = DefaultProgressDuration)
        {
            _winMeter = winMeter;
            _progressDuration = progressDuration;
        }

        public void SetValue(WinIndicatorData value)
        {
            _winMeter.SetAmount(value.AnimateTo);
            _winMeter.SetProgress(value.AnimateTo, value.AnimateGoal);
        }

        public Task UpdateValueAsync(WinIndicatorData value)
        {
            // SetAmount is not called here, so the amount is changed only by whatever
            // AnimateProgressAsync does; the meter's task is returned as is.
            return _winMeter.AnimateProgressAsync(value.AnimateFrom, value.AnimateTo, value.AnimateGoal, _progressDuration);
        }

        public void Dispose()
        {

        }
    }
}
