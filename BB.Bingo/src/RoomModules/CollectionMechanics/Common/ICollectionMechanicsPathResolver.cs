/*
 * Declares the path lookups for this module. These are collections of optional and mandatory
 * bundle ids, the config path, and the paths of the puzzle rack, pre-round widget and cards rack
 * views.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.CollectionMechanics.Common
{
	internal interface ICollectionMechanicsPathResolver
	{
		IReadOnlyCollection<string> GetOptionalBundleIds();
		IReadOnlyCollection<string> GetMandatoryBundleIds();
		string ResolveConfigPath();
		string ResolvePuzzleRackViewPath();
		string ResolvePreRoundWidgetViewPath();
		string ResolveCardsRackViewPath();
	}
}
