/*
 * Gives reel animation behaviours a shared helper that wraps one symbol animation, at a reel index
 * and row, in a single-entry batch.
 */
using BB.Slots.Common.Sounds;

namespace BB.Slots.Common.Reels.AnimationBehaviors
{
    internal abstract class AbstractAnimationBehavior
    {
        protected ReelsAnimationBatch CreateAnimationBatch(int index, int row, string animName, bool playSound, ISlotSound sound = null)
        {
            return new ReelsAnimationBatch(new[]
            {
                new SymbolAnimationInfo(index, row, true, false, animName)
            }, false, playSound, sound);
        }
    }
}
