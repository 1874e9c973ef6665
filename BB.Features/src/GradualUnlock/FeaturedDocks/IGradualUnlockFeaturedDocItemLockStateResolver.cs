/*
 * Maps one GradualUnlockFeature to the featured dock's ItemLockState value.
 */
using BB.Features.FeaturedDocks.Models;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.FeaturedDocks
{
	internal interface IGradualUnlockFeaturedDocItemLockStateResolver
	{
		ItemLockState Resolve(GradualUnlockFeature feature);
	}
}
