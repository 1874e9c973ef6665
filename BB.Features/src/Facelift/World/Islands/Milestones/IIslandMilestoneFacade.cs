/*
 * Declares one Try lookup of a milestone view model by milestone id.
 */
using BB.Features.Facelift.World.Islands.Milestones.Models;

namespace BB.Features.Facelift.World.Islands.Milestones
{
	public interface IIslandMilestoneFacade
	{
		bool TryGetViewModel(int milestoneId, out IslandMilestoneViewModel viewModel);
	}
}
