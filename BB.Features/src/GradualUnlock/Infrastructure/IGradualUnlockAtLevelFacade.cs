/*
 * Read-only queries: whether it is active, whether any features stay locked, and the last unlocked
 * and next locked GradualUnlockAtLevelModel.
 */
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.Infrastructure
{
	internal interface IGradualUnlockAtLevelFacade
	{
		bool IsActive
		{
			get;
		}

		bool HasAnyLockedFeatures
		{
			get;
		}

		GradualUnlockAtLevelModel LastUnlockedFeature
		{
			get;
		}

		GradualUnlockAtLevelModel NextLockedFeature
		{
			get;
		}
	}
}
