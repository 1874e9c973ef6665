/*
 * Builds a LockedSymbolsApparatus from LockedSymbolsApparatusParams. It takes the symbols from the
 * machine data model, looks up the background group named by the model, and picks an anticipator.
 * It then scans the params' symbols container for locked nodes and passes all of this, with the
 * injected services, to the apparatus.
 */
using BB.Slots.Common.Data;
using BB.Slots.Common.Reels.Anticipator;
using BB.Slots.Common.Reels.Units;
using BB.Slots.Common.Sounds;
using Monosyne;

namespace BB.Slots.Common.Reels.LockedSymbols
{
	internal class LockedSymbolsApparatusFactory : IInternalApparatusFactory
	{
		private readonly Game _game;
		private readonly ISlotScenesProvider _slotScenesProvider;
		private readonly ISlotDataModelsHolder _dataModelsHolder;
		private readonly IAnticipatorPresenterFactory _anticipatorFactory;
		private readonly IApparatusReelFactory _apparatusReelFactory;
		private readonly ISymbolsProvider _symbolsProvider;
		private readonly IMachineSoundModel _soundModel;

		public LockedSymbolsApparatusFactory(
			Game game,
			ISlotScenesProvider slotScenesProvider,
			ISlotDataModelsHolder dataModelsHolder,
			IAnticipatorPresenterFactory anticipatorFactory,
			IApparatusReelFactory apparatusReelFactory,
			ISymbolsProvider symbolsProvider,
			IMachineSoundModel soundModel)
		{
			_game = game;
			_slotScenesProvider = slotScenesProvider;
			_dataModelsHolder = dataModelsHolder;
			_anticipatorFactory = anticipatorFactory;
			_apparatusReelFactory = apparatusReelFactory;
			_symbolsProvider = symbolsProvider;
			_soundModel = soundModel;
		}

		public IApparatus Create(ApparatusParams parameters)
		{
			// Throws InvalidCastException if the caller passes any other ApparatusParams type.
			var realParams = (LockedSymbolsApparatusParams)parameters;

			var symbols = _dataModelsHolder.MachineDataModel.Symbols;
			var swappingSymbols = _dataModelsHolder.MachineDataModel.SwappingSymbols;
			var backgroundGroup = _slotScenesProvider.MachineScene.GetBackgroundGroup(realParams.Model.Info.BackgroundGroupId);

			// A background group without an anticipator render gets the empty anticipator instead.
			var anticipatorPresenter = backgroundGroup.ApparatusNodes.HasAnticipatorRender
				? _anticipatorFactory.Create(parameters.Model, backgroundGroup)
				: _anticipatorFactory.CreateEmpty();

			// The default convention serves animation naming; the locked suffix is applied only
			// inside LockedNodeProvider.
			var nameConvention = new DefaultSymbolNameConvention();
			// Each Create call makes a new provider, which scans the container again.
			var lockedNodeProvider = new LockedNodeProvider(realParams.SymbolsContainer, _symbolsProvider.Wrapper);

			return new LockedSymbolsApparatus(
				_game,
				parameters.Model,
				symbols,
				swappingSymbols,
				_dataModelsHolder,
				lockedNodeProvider,
				backgroundGroup.Container.FramePulse,
				backgroundGroup,
				_symbolsProvider,
				_soundModel,
				anticipatorPresenter,
				nameConvention,
				_apparatusReelFactory);
		}
	}
}
