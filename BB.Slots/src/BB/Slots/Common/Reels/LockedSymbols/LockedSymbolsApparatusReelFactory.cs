/*
 * Creates a LockedSymbolsApparatusReel from the extended params and hands each reel only the
 * initial locked cells of its own cell group.
 */
using System.Linq;
using Monosyne;

namespace BB.Slots.Common.Reels.LockedSymbols
{
	internal class LockedSymbolsApparatusReelFactory : IApparatusReelFactory
	{
		private readonly Game _game;
		private readonly IReelEnumeratorFactory _enumeratorFactory;
		private readonly IReelsEngineFactory _reelsEngineFactory;

		public LockedSymbolsApparatusReelFactory(Game game, IReelEnumeratorFactory enumeratorFactory, IReelsEngineFactory reelsEngineFactory)
		{
			_game = game;
			_enumeratorFactory = enumeratorFactory;
			_reelsEngineFactory = reelsEngineFactory;
		}

		public ApparatusReel Create(ApparatusReelParams parameters)
		{
			var realParams = (LockedSymbolsApparatusReelParams)parameters;

			// At this point the cells carry Reel -1, so GroupId is the match. For example, with
			// cells in groups 3 and 5, the group-3 reel gets only the first. An empty input reuses
			// the shared empty array.
			var initLockedCell = realParams.InitLockedCells.Count > 0
				? realParams.InitLockedCells.Where(c => c.GroupId == parameters.CellGroup.Info.CellGroupId).ToArray()
				: System.Array.Empty<LockedCellModel>();

			return new LockedSymbolsApparatusReel(
				_game,
				realParams.CellGroup,
				realParams.Behavior,
				realParams.StaticContainer,
				realParams.AnimContainer,
				realParams.CroppedAnimContainer,
				realParams.AnimLayer,
				realParams.SymbolsSource,
				realParams.SymbolBundles,
				initLockedCell,
				realParams.LockedNodeProvider,
				_enumeratorFactory,
				_reelsEngineFactory);
		}
	}
}
