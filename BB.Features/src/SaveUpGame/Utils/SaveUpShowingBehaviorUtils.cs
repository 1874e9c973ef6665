/*
 * Copies preset show and hide options onto a showing behavior passed in by the caller, changing
 * that object in place.
 */
using BB.UI.ShowingBehavior;

namespace BB.Features.SaveUpGame.Utils
{
	internal static class SaveUpShowingBehaviorUtils
	{
		public static void SetupFullscreenPopupShowingBehavior(GenericShowingBehavior showingBehavior)
		{
			// Fullscreen popups keep the no-tap-outside defaults and add
			// IgnoreGlobalCloseOnRightMouse to the show options only; hide options are copied
			// unchanged.
			showingBehavior.ShowOptions = ShowingBehaviors.DefaultNoTapOutside.ShowOptions | ShowingBehaviorOptions.IgnoreGlobalCloseOnRightMouse;
			showingBehavior.HideOptions = ShowingBehaviors.DefaultNoTapOutside.HideOptions;
		}

		public static void SetupPopupShowingBehavior(GenericShowingBehavior showingBehavior)
		{
			showingBehavior.ShowOptions = ShowingBehaviors.NoTapOutsideNoFade.ShowOptions;
			showingBehavior.HideOptions = ShowingBehaviors.NoTapOutsideNoFade.HideOptions;
		}

		public static void SetupMapPopupShowingBehavior(GenericShowingBehavior showingBehavior)
		{
			// Map popups use the same no-tap-outside, no-fade preset as ordinary popups.
			showingBehavior.ShowOptions = ShowingBehaviors.NoTapOutsideNoFade.ShowOptions;
			showingBehavior.HideOptions = ShowingBehaviors.NoTapOutsideNoFade.HideOptions;
		}
	}
}
