/*
 * Apparatus variant that reads the player's locked positions once at construction and turns them
 * into LockedCellModel entries. It registers a LockedSymbolsUnit over its reels. Through extended
 * reel params, it hands every reel it builds the initial cells, the anim layer and the locked node
 * provider.
 */
using System.Collections.Generic;
using BB.Slots.Common.Data;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Common.Reels.Anticipator;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels.LockedSymbols
{
	internal class LockedSymbolsApparatus : Apparatus
	{
		private readonly IReadOnlyList<LockedCellModel> _initialLockedCells;
		private readonly ILockedNodeProvider _lockedNodeProvider;

		public LockedSymbolsApparatus(
			Game game,
			ApparatusModel model,
			SymbolModel[] symbols,
			SwappingSymbolModel[] swappingSymbols,
			ISlotDataModelsHolder dataModelsHolder,
			ILockedNodeProvider lockedNodeProvider,
			IFramePulse pulse,
			IBackgroundGroupView backGroup,
			ISymbolsProvider symbolsProvider,
			IMachineSoundModel soundModel,
			IAnticipatorPresenter anticipatorPresenter,
			ISymbolNameConvention animationNaming,
			IApparatusReelFactory apparatusReelFactory)
			: base(game, model, symbols, swappingSymbols, pulse, backGroup, symbolsProvider, soundModel, anticipatorPresenter, animationNaming, apparatusReelFactory)
		{
			var rawLockedCells = dataModelsHolder.SlotDataModel.PlayerState.LockedSymbols;
			// Missing state or an empty position list yields an empty array, so the reels start
			// with nothing locked.
			if (rawLockedCells == null || rawLockedCells.LockedPositions.IsNullOrEmpty())
				_initialLockedCells = new LockedCellModel[0];
			else
				_initialLockedCells = rawLockedCells.LockedPositions.ToMap();

			_lockedNodeProvider = lockedNodeProvider;
		}

		protected override void CreateUnits()
		{
			base.CreateUnits();

			var lockedSymbolsUnits = new LockedSymbolsUnit(Reels, Pulse);
			AddUnit<ILockedSymbolsUnit>(lockedSymbolsUnits);
		}

		protected override ApparatusReelParams CreateReelParams(CellGroupModel group, IList<SymbolBundle> symbolBundles)
		{
			var baseParams = base.CreateReelParams(group, symbolBundles);

			// The reel factory casts to this subclass, so every base field is copied over by hand.
			// A field added to ApparatusReelParams must also be copied here, or the reels will not
			// see it.
			return new LockedSymbolsApparatusReelParams
			{
				InitLockedCells = _initialLockedCells,
				AnimLayer = BackGroup.ApparatusNodes.AnimLayer,
				LockedNodeProvider = _lockedNodeProvider,

				//from base params
				CellGroup = baseParams.CellGroup,
				SymbolBundles = baseParams.SymbolBundles,
				SymbolsSource = baseParams.SymbolsSource,
				AnimContainer = baseParams.AnimContainer,
				Behavior = baseParams.Behavior,
				CroppedAnimContainer = baseParams.CroppedAnimContainer,
				StaticContainer = baseParams.StaticContainer
			};
		}
	}
}
