/*
 * Declares one call mapping an IslandModel to a sequence of bundle id strings.
 */
using BB.Features.Facelift.World.Islands.Models;
using System.Collections.Generic;

namespace BB.Features.Facelift.World.Islands
{
	public interface IIslandAssetBundleResolver
	{
		IEnumerable<string> GetBundleIds(IslandModel model);
	}
}
