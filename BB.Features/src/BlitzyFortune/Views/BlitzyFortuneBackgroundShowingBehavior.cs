/*
 * Configures how the BlitzyFortune background appears: centred on screen when shown and hidden,
 * scaled only on show, with a minimum scale of 0.75 and the listed scale and aspect values handed
 * to ScalableSettings.
 */
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;

namespace BB.Features.BlitzyFortune.Views
{
    internal class BlitzyFortuneBackgroundShowingBehavior : GenericShowingBehavior
    {
        private const float DefaultMinScale = 0.75f;
        private const float DefaultMaxAspectRatio = 1.7786666f;
        
        public BlitzyFortuneBackgroundShowingBehavior()
        {
            ShowOptions = ShowingBehaviorOptions.PositionCenterScreen | ShowingBehaviorOptions.ScaleSome;
            HideOptions = ShowingBehaviorOptions.PositionCenterScreen;
            // 4F / 3 is float division, about 1.333; with integers, 4 / 3 would give 1.
            ScalableSettings = new ScalableSettings(DefaultMinScale, 1.0f, 4F /3, DefaultMaxAspectRatio);
        }
    }
}
