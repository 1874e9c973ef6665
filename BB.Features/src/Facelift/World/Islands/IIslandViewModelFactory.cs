/*
 * Declares creation of island view models from an index or an IslandModel, of city view models by
 * city id, and of milestone view models through a Try call with an out value.
 */
using BB.Features.Facelift.Model;
using BB.Features.Facelift.World.Islands.Milestones.Models;
using BB.Features.Facelift.World.Islands.Models;

namespace BB.Features.Facelift.World.Islands
{
	public interface IIslandViewModelFactory
	{
		IslandViewModel CreateIslandViewModel(int index);

		IslandViewModel CreateIslandViewModel(IslandModel model);

		IslandCityViewModel CreateCityViewModel(int cityId);

		bool TryCreateMilestoneViewModel(int milestoneId, out IslandMilestoneViewModel viewModel);
	}
}
