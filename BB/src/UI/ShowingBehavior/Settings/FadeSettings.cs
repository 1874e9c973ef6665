/*
 * Holds the fixed fade value a FadeNode starts with; the invisible presets use zero.
 */
namespace BB.UI.ShowingBehavior.Settings
{
    public class FadeSettings
    {
        public readonly float FadeInitialCoefficient;
        public FadeSettings(float fadeInitialCoefficient)
        {
            FadeInitialCoefficient = fadeInitialCoefficient;
        }
    }
}
