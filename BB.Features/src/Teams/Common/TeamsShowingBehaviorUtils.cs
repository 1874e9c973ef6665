/*
 * Adjusts a team showing behavior for the team-created popup by adding a rotate-in on show and a
 * scale-out on hide, and by setting the default fade timings.
 */
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;

namespace BB.Features.Teams.Common
{
    internal static class TeamsShowingBehaviorUtils
    {
        public static void SetupTeamCreatedPopupShowingBehavior(TeamsShowingBehavior showingBehavior)
        {
            // ScaleIn is already set by the TeamsShowingBehavior constructor, so for such a
            // behavior RotateIn is the only new show option.
            showingBehavior.ShowOptions |= ShowingBehaviorOptions.ScaleIn | ShowingBehaviorOptions.RotateIn;
            showingBehavior.HideOptions |= ShowingBehaviorOptions.ScaleOut;
            showingBehavior.FadeInSettings = ShowingBehaviorHelper.DefaultFadeInSettings;
            showingBehavior.FadeOutSettings = ShowingBehaviorHelper.DefaultFadeOutSettings;
        }
    }
}
