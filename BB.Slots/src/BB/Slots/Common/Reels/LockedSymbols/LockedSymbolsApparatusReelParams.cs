/*
 * Reel params plus the initial locked cells, the layer that hosts the locked render, and the
 * locked node provider.
 */
using System.Collections.Generic;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels.LockedSymbols
{
	internal class LockedSymbolsApparatusReelParams : ApparatusReelParams
	{
		public IReadOnlyList<LockedCellModel> InitLockedCells;
		public ContainerNode AnimLayer;
		public ILockedNodeProvider LockedNodeProvider;
	}
}
