/*
 * Disposable win meter contract: set an amount, set or animate progress toward a goal, and toggle
 * a checked flag.
 */
using System;
using System.Threading.Tasks;

namespace BB.Slots.Common.Ui.WinMeter
{
    public interface ITotalWinMeter : IDisposable
    {
        void SetAmount(float amount);

        void SetProgress(float value, float goal);

        void ToggleChecked(bool isChecked);

        /// <summary>
        /// Takes the same arguments as AnimateProgressAsync but returns nothing, so the caller
        /// cannot await the end of the animation.
        /// </summary>
        void AnimateProgress(float from, float to, float goal, float duration);

        Task AnimateProgressAsync(float from, float to, float goal, float duration);
    }
}
