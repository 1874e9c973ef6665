/*
 * Standard presentation for team popups: scale and fade in over a fading, darkened blocker, fade
 * out on hide, with team scale settings per aspect ratio.
 */
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;

namespace BB.Features.Teams.Common
{
	internal class TeamsShowingBehavior : GenericShowingBehavior
	{
		public TeamsShowingBehavior()
		{
			// Flags are combined with |, so callers can add further options with |= without losing
			// these.
			ShowOptions = ShowingBehaviorOptions.ScaleIn |
			              ShowingBehaviorOptions.FadeIn |
			              ShowingBehaviorOptions.FadeInBlocker |
			              ShowingBehaviorOptions.Darkening;

			HideOptions = ShowingBehaviorOptions.FadeOut;
			ScalableSettings = new ScalableSettings(TeamUtils.Scales, TeamUtils.AspectRatios);
		}
	}
}
