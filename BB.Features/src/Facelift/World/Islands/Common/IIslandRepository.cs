/*
 * Declares one call returning all IslandModel entries as a read-only list.
 */
using BB.Features.Facelift.World.Islands.Models;
using System.Collections.Generic;

namespace BB.Features.Facelift.World.Islands.Common
{
	public interface IIslandRepository
	{
		IReadOnlyList<IslandModel> GetIslands();
	}
}
