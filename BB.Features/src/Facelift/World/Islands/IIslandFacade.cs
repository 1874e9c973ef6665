/*
 * Declares island lookups by island index, city id and milestone id, plus bridge and
 * last-city-name queries per island index.
 */
using BB.Features.Facelift.World.Islands.Models;

namespace BB.Features.Facelift.World.Islands
{
	public interface IIslandFacade
	{
		bool IsBridgeLowered(int islandIndex);

		string GetLastCityName(int islandIndex);

		IslandModel GetIsland(int islandIndex);

		bool TryGetIslandByCityId(int cityId, out IslandModel model);

		IslandModel GetIslandByCityId(int cityId);

		IslandModel GetIslandByMilestoneId(int milestoneId);
	}
}
