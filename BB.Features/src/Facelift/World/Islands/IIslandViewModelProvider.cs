/*
 * Declares lookup of island, city and milestone view models and calls to lock or unlock them;
 * cities and islands can be unlocked one at a time, while milestones are unlocked only through
 * UnlockAll.
 */
using BB.Features.Facelift.Model;
using BB.Features.Facelift.World.Islands.Milestones.Models;

namespace BB.Features.Facelift.World.Islands
{
	public interface IIslandViewModelProvider
	{
		IslandViewModel GetIslandViewModel(int index);

		IslandCityViewModel GetCityViewModel(int cityId);

		IslandMilestoneViewModel GetMilestoneViewModel(int milestoneId);

		void LockCityViewModel(int cityId);

		void LockIslandViewModel(int index);

		void LockMilestoneViewModel(int index);

		void UnlockCityViewModel(int cityId);

		void UnlockIslandViewModel(int index);

		void UnlockAll();
	}
}
