/*
 * Fade settings for tutorial steps, with a shared Default instance. MitzyWelcomesStep fades to
 * FadeAmountForExisting over Duration.
 */
namespace BB.App.Tutorial.Common.Friends.Nfc.Models
{
    public class TutorialResourceConfig
    {
        public float TransparentFadeAmount ;
        public float FadeAmount;
        public float FadeAmountForExisting;
        public int Duration;

        public static readonly TutorialResourceConfig Default = new TutorialResourceConfig {
            TransparentFadeAmount = 0f, 
            FadeAmount = 0.85f,
            FadeAmountForExisting = 0.45f,
            Duration = 1000,
        };
    }
}
