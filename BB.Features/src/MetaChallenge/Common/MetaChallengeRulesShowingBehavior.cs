/*
 * Sets how the rules page appears and disappears. It shows with five combined effects but hides
 * with a fade only, and it uses a fixed fade setting.
 */
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;

namespace BB.Features.MetaChallenge.Common
{
    
    internal class MetaChallengeRulesShowingBehavior : GenericShowingBehavior
    {
        private const float DefaultFade = 0.75f;
        public MetaChallengeRulesShowingBehavior()
        {
            ShowOptions = ShowingBehaviorOptions.RotatingArrow
                | ShowingBehaviorOptions.Scale
                | ShowingBehaviorOptions.LogoMoveUp
                | ShowingBehaviorOptions.Fade
                | ShowingBehaviorOptions.Blur;
            // Hiding uses only the fade, so the arrow, scale, logo and blur effects play on show
            // alone.
            HideOptions = ShowingBehaviorOptions.Fade;
            FadeSettings = new FadeSettings(DefaultFade);
        }
    }
}
