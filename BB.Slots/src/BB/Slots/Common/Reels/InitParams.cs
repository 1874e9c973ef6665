/*
 * Holds the parameter bags for creating reels and apparatuses, plus the factory that assembles an
 * Apparatus. The factory reads symbol and swapping-symbol data from the machine data model and
 * finds the background group named by the model's info. It picks a real or an empty anticipator
 * presenter depending on whether that group has an anticipator render. It then passes all of this,
 * with its injected services, to the Apparatus constructor.
 */
using BB.Slots.Common.Networking.Models.Machine;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels
{
    /// <summary>
    /// Per-reel inputs that ApparatusReelFactory forwards field by field to ApparatusReel. Nothing
    /// here checks the fields, so any field left unset reaches the reel as null.
    /// </summary>
    public class ApparatusReelParams
    {
        public CellGroupModel CellGroup;
        public ClientBehaviorModel Behavior;
        public ContainerNode StaticContainer;
        public ContainerNode AnimContainer;
        public ContainerNode CroppedAnimContainer;
        public IReelSymbolsSource SymbolsSource;
        public System.Collections.Generic.IList<SymbolBundle> SymbolBundles;
    }

    /// <summary>
    /// Per-apparatus inputs: the apparatus model and the naming convention used for its symbols.
    /// </summary>
    internal class ApparatusParams
    {
        public ApparatusModel Model;
        public ISymbolNameConvention Convention;
    }

    internal class InternalApparatusFactory : IInternalApparatusFactory
    {
        private readonly Monosyne.Game _game;
        private readonly Data.ISlotScenesProvider _slotScenesProvider;
        private readonly Data.ISlotDataModelsHolder _dataModelsHolder;
        private readonly Anticipator.IAnticipatorPresenterFactory _anticipatorFactory;
        private readonly IApparatusReelFactory _apparatusReelFactory;
        private readonly Data.ISymbolsProvider _symbolsProvider;
        private readonly Sounds.IMachineSoundModel _soundModel;

        public InternalApparatusFactory(Monosyne.Game game, 
            Data.ISlotScenesProvider slotScenesProvider,
            Data.ISlotDataModelsHolder dataModelsHolder, 
            Anticipator.IAnticipatorPresenterFactory anticipatorFactory, 
            IApparatusReelFactory apparatusReelFactory,
            Data.ISymbolsProvider symbolsProvider,
            Sounds.IMachineSoundModel soundModel)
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
            // The symbol lists come from the shared machine data model rather than from
            // parameters, so every apparatus this factory builds gets the same symbols.
            var symbols = _dataModelsHolder.MachineDataModel.Symbols;
            var swappingSymbols = _dataModelsHolder.MachineDataModel.SwappingSymbols;
            var backgroundGroupView = _slotScenesProvider.MachineScene.GetBackgroundGroup(parameters.Model.Info.BackgroundGroupId);
            // Only a background group that reports an anticipator render gets a real presenter.
            // Any other group gets the empty one, so Apparatus always receives a presenter.
            var anticipatorPresenter = backgroundGroupView.ApparatusNodes.HasAnticipatorRender
                ? _anticipatorFactory.Create(parameters.Model, backgroundGroupView)
                : _anticipatorFactory.CreateEmpty();

            return new Apparatus(_game, 
                parameters.Model, 
                symbols, 
                swappingSymbols, 
                backgroundGroupView.Container.FramePulse, 
                backgroundGroupView, 
                _symbolsProvider,
                _soundModel, 
                anticipatorPresenter, 
                parameters.Convention, 
                _apparatusReelFactory);
        }
    }
}
