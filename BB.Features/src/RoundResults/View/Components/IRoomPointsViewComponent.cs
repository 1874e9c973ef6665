/*
 * Extends the reward component with a progress bar set from current and max float values, and an
 * enlarged blink.
 */
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.RoundResults.View.Components
{
    public interface IRoomPointsViewComponent : IRewardRoundResultViewComponent
    {
        ProgressBarNode ProgressBar { get; }

        void ShowEnlargeBlink();
        void SetProgress(float current, float max);
    }
}
