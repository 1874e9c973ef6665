/*
 * A win meter that does nothing, shared through Instance. Every method returns at once; the async
 * animation returns an already completed task, so awaiting it does not wait.
 */
using System.Threading.Tasks;
using Core.Utils;

namespace BB.Slots.Common.Ui.WinMeter
{
    internal class EmptyTotalWinMeter : ITotalWinMeter
    {
        public static readonly EmptyTotalWinMeter Instance = new EmptyTotalWinMeter();

        public void SetAmount(float amount)
        {
        }

        public void SetProgress(float value, float goal)
        {
        }

        public void ToggleChecked(bool isChecked)
        {
        }

        public void AnimateProgress(float from, float to, float goal, float duration)
        {
        }

        public Task AnimateProgressAsync(float from, float to, float goal, float duration)
        {
            return TaskUtils.CompletedTask;
        }

        public void Dispose()
        {
        }
    }
}
