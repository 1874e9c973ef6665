/*
 * Declares the generator component: frame pulse and progress bar members, progress setting,
 * synchronous bar states, and awaitable delay, release and limit states.
 */
using Monosyne;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views
{
    internal interface IMinionsGeneratorComponent
    {
        IFramePulse FramePulse { get; }
        
        ProgressBarNode ProgressBar { get; }
        
        /// <summary>
        /// Takes the current value and the maximum as two floats.
        /// </summary>
        void SetProgress(float value, float maxValue);

        void ShowFastResetBarState();

        void ShowCooldownBarState();

        void ShowDefaultBarState();

        Task ShowDelayBarStateAsync();

        Task ShowReleaseGeneratorStateAsync();

        /// <summary>
        /// Among the awaitable states, only the limit state takes a cancellation token.
        /// </summary>
        Task ShowLimitStateAsync(CancellationToken token);

        void ShowLoopLimitState();

        void HideLimitState();
    }
}
