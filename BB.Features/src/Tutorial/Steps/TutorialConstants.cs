/*
 * Shared defaults for tutorial steps. ShadeButtonFocusStep uses the fade, duration and multiplier
 * values as its parameter defaults.
 */
namespace BB.Features.Tutorial.Steps
{
    public class TutorialConstants
    {
        public const int EmptyTooltipIndex = -1;

        public const float DefaultFade = 0.75f;
        public const float NoFade = 0.0f;

        public const float DefaultDuration = 2000;

        public const int DefaultNodeWaitTime = 16; // 1 frame wait on 60 fps

        public const int FeaturedAppearWaitDuration = 250;
        public const int FeaturedOpenWaitDuration = 1000;

        /// <summary>
        /// Bounds multiplier that ShadeButtonFocusStep passes to FocusAsync.
        /// </summary>
        public const float DefaultMultiplier = 1.4f;
    }
}
