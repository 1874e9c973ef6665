/*
 * Groups symbol animations that run together, using read-only fields. It holds flags for animating
 * the layer and for playing a sound, plus an optional sound that defaults to null.
 */
using BB.Slots.Common.Sounds;

namespace BB.Slots.Common.Reels
{
    public class ReelsAnimationBatch
    {
        public readonly bool AnimateLayer;
        public readonly bool PlaySound;
        public readonly SymbolAnimationInfo[] Animations;
        public readonly ISlotSound Sound;
        
        public ReelsAnimationBatch(SymbolAnimationInfo[] animations, bool animateLayer, bool playSound, ISlotSound sound = null)
        {
            AnimateLayer = animateLayer;
            PlaySound = playSound;
            Animations = animations;
            Sound = sound;
        }
    }
}
