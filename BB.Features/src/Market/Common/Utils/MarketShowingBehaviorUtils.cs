/*
 * Overwrites a GenericShowingBehavior's show and hide options with one of two presets used by
 * market popups.
 */
using BB.UI.ShowingBehavior;

namespace BB.Features.Market.Common.Utils
{
    internal static class MarketShowingBehaviorUtils
    {
        public static void SetupFullscreenPopupShowingBehavior(GenericShowingBehavior showingBehavior)
        {
            // The fullscreen variant adds DontSetupNonInteractable to the DefaultNoTapOutside show
            // options. Its hide options are copied unchanged.
            showingBehavior.ShowOptions = ShowingBehaviors.DefaultNoTapOutside.ShowOptions |
                                          ShowingBehaviorOptions.DontSetupNonInteractable;
            showingBehavior.HideOptions = ShowingBehaviors.DefaultNoTapOutside.HideOptions;
        }

        public static void SetupPopupShowingBehavior(GenericShowingBehavior showingBehavior)
        {
            // Both options are copied as-is from the NoTapOutsideNoFade preset, with no extra
            // flags.
            showingBehavior.ShowOptions = ShowingBehaviors.NoTapOutsideNoFade.ShowOptions;
            showingBehavior.HideOptions = ShowingBehaviors.NoTapOutsideNoFade.HideOptions;
        }
    }
}
