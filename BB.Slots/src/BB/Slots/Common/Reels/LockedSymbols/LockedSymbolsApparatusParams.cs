/*
 * Apparatus params plus the container that is searched for locked symbol nodes.
 */
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels.LockedSymbols
{
	internal class LockedSymbolsApparatusParams : ApparatusParams
	{
		public ContainerNode SymbolsContainer;
	}
}
