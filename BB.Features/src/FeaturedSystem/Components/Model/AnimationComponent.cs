/*
 * Holds the three playback flags of an animation component; AnimationComponentBinder reads Loop
 * and IsManageable to choose how the animation is set up.
 */
namespace BB.Features.FeaturedSystem.Components.Model
{
    public class AnimationComponent : ComponentModel
    {
        public readonly bool Loop;
        public readonly bool IsManageable;
        public readonly bool NeedSynchronized;

        public AnimationComponent(bool loop, bool isManageable, bool needSynchronized)
            : base(ComponentType.Animation)
        {
            Loop = loop;
            IsManageable = isManageable;
            NeedSynchronized = needSynchronized;
        }
    }
}
