/*
 * Null-object view that fulfils IPersonalProgressiveView without any scene nodes. Setters and
 * animations do nothing, and the asynchronous methods return an already completed task, so
 * awaiting callers continue at once.
 */
using System.Threading.Tasks;
using BB.Slots.Common.Data;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views
{
    internal class EmptyPersonalProgressiveView : IPersonalProgressiveView
    {
        /// <summary>
        /// Reports that no target exists and gives a zero position, so callers skip animating
        /// toward the target.
        /// </summary>
        public bool TryGetTargetPosition(out Vector2D position)
        {
            position = Vector2D.Zero;
            return false;
        }
        
        /// <summary>
        /// Reports that there is no blink placeholder and gives a null out value, so callers must
        /// check the result before using the node.
        /// </summary>
        public bool TryGetBlinkPlaceholder(out ContainerNode placeholder)
        {
            placeholder = null;
            return false;
        }

        public void SetProgressValue(long current, long goal, string progressFormat = "{0}") {}
        public Task AnimateProgressValueAsync(int itemsCount, long current, long goal, string progressFormat = "{0}") { return TaskUtils.CompletedTask; }
        public void AnimateTarget() { }
        public void AnimateRewards(ProgressReward[] rewards) {}
        public Task ShowWinningJackpotAsync(int winnerIndex) { return TaskUtils.CompletedTask; }
        public void Update(PersonalProgressV2 progress, string progressFormat = "{0}"){}
    }
}
