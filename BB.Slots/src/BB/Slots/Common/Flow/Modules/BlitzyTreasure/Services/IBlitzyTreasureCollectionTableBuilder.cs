/*
 * Creates a collections table round result view component of the given table size.
 */
using BB.Assets;
using BB.Features.RoundResults.View.Components;
using Monosyne;

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Services
{
	internal interface IBlitzyTreasureCollectionTableBuilder
	{
		ICollectionsTableRoundResultViewComponent CreateCollectionView(Size tableSize);
	}
}
