/*
 * Configures popup show and hide options for craft popups, either as fullscreen with a faded
 * background or as a plain popup. Neither variant closes on a tap outside.
 */
using BB.UI.ShowingBehavior;

namespace BB.Features.Craft.Common.Utils
{
    internal static class CraftShowingBehaviorUtils
    {
        public static void SetupFullscreenPopupShowingBehavior(GenericShowingBehavior showingBehavior)
        {
            // Ors onto the options already present, so flags set earlier are kept, and fading is
            // added; hide options are replaced outright.
            showingBehavior.ShowOptions |=
                ShowingBehaviors.DefaultNoTapOutside.ShowOptions | ShowingBehaviorOptions.FadeBackground;
            showingBehavior.HideOptions = ShowingBehaviors.DefaultNoTapOutside.HideOptions;
        }

        public static void SetupPopupShowingBehavior(GenericShowingBehavior showingBehavior)
        {
            // Both option sets are overwritten, so any earlier flags are dropped.
            showingBehavior.ShowOptions = ShowingBehaviors.NoTapOutsideNoFade.ShowOptions;
            showingBehavior.HideOptions = ShowingBehaviors.NoTapOutsideNoFade.HideOptions;
        }
    }
}
