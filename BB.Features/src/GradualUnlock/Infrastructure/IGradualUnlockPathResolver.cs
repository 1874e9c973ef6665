/*
 * Returns the path strings for the three gradual unlock popups and the two featured dock tooltips.
 */
namespace BB.Features.GradualUnlock.Infrastructure
{
	internal interface IGradualUnlockPathResolver
	{
		string GetReachLevelPopupPath();

		string GetGradualUnlockPopupPath();

		string GetFeaturedDockTabUnlockedTooltipPath();

		string GetComingSoonPopupPath();

		string GetFeaturedDockTabLockedTooltipPath();
	}
}
