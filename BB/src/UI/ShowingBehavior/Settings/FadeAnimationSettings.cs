/*
 * Fixed duration, plus the start and end fade values that the factory's fade animator interpolates
 * between.
 */
namespace BB.UI.ShowingBehavior.Settings
{
    public class FadeAnimationSettings
    {
        public readonly float Duration;
        public readonly float FadeFrom;
        public readonly float FadeTo;

        public FadeAnimationSettings(float duration, float fadeFrom, float fadeTo)
        {
            Duration = duration;
            FadeFrom = fadeFrom;
            FadeTo = fadeTo;
        }
    }
}
