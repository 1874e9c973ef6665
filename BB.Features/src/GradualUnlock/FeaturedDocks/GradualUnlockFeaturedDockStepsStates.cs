/*
 * Bit flags; both tooltip bits set give 3, and Undefined is 0.
 */
using System;

namespace BB.Features.GradualUnlock.FeaturedDocks
{
	[Flags]
	public enum GradualUnlockFeaturedDockStepsStates
	{
		Undefined = 0,
		BonusTabUnlockedTooltip = 1,
		SeasonalTabUnlockedTooltip = 2
	}
}
