/*
 * Declares lookups for the optional bundle ids, returned as a read-only collection, and for the
 * table path and config path strings.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Collectibles.Common
{
	internal interface ICollectiblesPathResolver
	{
		IReadOnlyCollection<string> GetOptionalBundleIds();
		string ResolveCollectiblesTablePath();
		string ResolveConfigPath();
	}
}
