/*
 * Boolean queries: eligibility per feature, room locking per CityCategory, and whether any feature
 * was opened from the popup.
 */
using BB.Features.City.Models;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.Infrastructure
{
	public interface IGradualUnlockFacade
	{
		bool IsFeatureEligible(GradualUnlockFeature feature);

		bool AreRoomsLocked(CityCategory category);

		bool HasAnyOpenedFromUnlockedPopup();
	}
}
