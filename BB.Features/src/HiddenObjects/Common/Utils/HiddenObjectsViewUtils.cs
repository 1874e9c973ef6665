/*
 * Applies the feature's two popup show and hide presets to a given showing behavior.
 */
using BB.UI.ShowingBehavior;

namespace BB.Features.HiddenObjects.Common.Utils
{
  internal static class HiddenObjectsViewUtils
  {
    public static void SetupFullscreenPopupShowingBehavior(GenericShowingBehavior showingBehavior)
    {
      // Fullscreen popups take the no-tap-outside defaults and add NoOffClick when showing; hiding
      // is unchanged.
      showingBehavior.ShowOptions = ShowingBehaviors.DefaultNoTapOutside.ShowOptions | ShowingBehaviorOptions.NoOffClick;
      showingBehavior.HideOptions = ShowingBehaviors.DefaultNoTapOutside.HideOptions;
    }

    public static void SetupPopupShowingBehavior(GenericShowingBehavior showingBehavior)
    {
      showingBehavior.ShowOptions = ShowingBehaviors.NoTapOutsideNoFade.ShowOptions;
      showingBehavior.HideOptions = ShowingBehaviors.NoTapOutsideNoFade.HideOptions;
    }
  }
}
