/*
 * Bridges a generic pick-game request to one concrete game controller. On initialize it runs every
 * initializer, lets the selection-games factory claim the data, and otherwise converts the frame
 * with a city-specific converter and creates a scatter, wheel bonus or mini game through the
 * pick-games factory. On start the child is attached, a navigation cancel handler is registered
 * and the adapter waits for the child's result. A canceled child is passed up as a cancel; for a
 * completed child, the matching frame in the last response is marked as played before the
 * completion is passed up.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.MonosyneExt;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.PickGames.Common.Info;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.MiniGame.Common;
using BB.Slots.Features.PickGames.ScatterGame.Common;
using BB.Slots.Features.PickGames.WheelBonus.Common;
using BB.Slots.Features.SelectionGames.Info;
using Core.Utils;
using Ioc;

namespace BB.Slots.Features.PickGames.Common.Controllers {
    internal class PickGameAdapterController : ControllerWithResultBase<PickGameResultBase>
    {
        /// <summary>
        /// Tag given to the cancel handler that is registered on the navigation stack.
        /// </summary>
        private const string NavigationTag = "PickGame";

        private readonly PickGameAdapterParams _parameters;
        private readonly IContainer _container;
        private readonly ISlotUserSession _slotSession;
        private readonly NavigationStack _navigationStack;
        private readonly IPickGamesFactory _pickGamesFactory;
        private readonly IPickGamesConvertersProvider _convertersProvider;
        private readonly ISelectionGamesFactory _selectionGamesFactory;
        private readonly IPickGameAdapterControllerInitializer[] _pickGameAdapterControllerInitializers;
        /// <summary>
        /// Registered on the navigation stack only between OnStart and OnStop. Its callback always
        /// answers Skipped and never calls Complete, so cancellation reaches this adapter only
        /// through the child's PickGameCanceledResult.
        /// </summary>
        private readonly ICancallable _cancellationHandler;

        /// <summary>
        /// The concrete game. It stays null if neither the selection factory nor any of the
        /// data-type branches applies, and OnDispose uses DisposeIfNotNull on it.
        /// </summary>
        private ControllerWithResultBase<PickGameResultBase> _gameController;

        public PickGameAdapterController(
            PickGameAdapterParams parameters, 
            IContainer container, 
            ISlotUserSession slotSession, 
            NavigationStack navigationStack,
            IPickGamesFactory pickGamesFactory,
            IPickGamesConvertersProvider convertersProvider,
            ISelectionGamesFactory selectionGamesFactory,
            IPickGameAdapterControllerInitializer[] pickGameAdapterControllerInitializers
        ) {
            _parameters = parameters;
            _container = container;
            _slotSession = slotSession;
            _navigationStack = navigationStack;
            _pickGamesFactory = pickGamesFactory;
            _convertersProvider = convertersProvider;
            _selectionGamesFactory = selectionGamesFactory;
            _pickGameAdapterControllerInitializers = pickGameAdapterControllerInitializers;

            _cancellationHandler = new ActionCancellable(OnCancelled, NavigationTag);
        }

        protected override void OnInitialize() {
            // Initializers receive this controller before any child game exists, so at this point
            // _gameController is still null.
            foreach (IPickGameAdapterControllerInitializer initializer in _pickGameAdapterControllerInitializers) {
                initializer.Initialize(this);
            }

            // Selection games take precedence: if the factory accepts the data, it supplies the
            // controller and none of the type checks below run.
            if (_selectionGamesFactory.TryCreateGame(_parameters.Data, ViewContext, Canvas, out _gameController)) {
                return;
            }

            // The three type checks are separate ifs, not else-ifs, so data implementing more than
            // one interface ends with the controller from the last branch that matches.
            if (_parameters.Data is IScatterPickGameData scatterData) {
                // Restore data arrive as a dedicated subclass, and the flag tells the converter
                // whether the frame came from restore data.
                bool isRestore = scatterData is ScatterPickGameRestoreData;
                var model = _convertersProvider.GetScatterConverter(scatterData.Type, _slotSession.CityId)
                    .Convert(scatterData.Frame, isRestore);
                
                // A frame id of 0 falls back to the ScatterPickGame module; any other id is cast
                // directly to SlotModule.
                SlotModule frameModule = (SlotModule)scatterData.Frame.FrameId;
                SlotModule moduleId = frameModule != 0 ? frameModule : SlotModule.ScatterPickGame;

                // InitAmount leaves out coins the converted initial state already holds. For
                // example, data with InitAmount 1000 and 250 coins in the initial state start the
                // game at 750.
                var @params = new PickGameParams {
                    Model = model,
                    ModuleId = moduleId,
                    InitAmount = _parameters.Data.InitAmount - model.InitialState.GetTotalWin(PickGameRewardType.Coins)
                };
                
                _gameController = _pickGamesFactory.CreateScatterGame(
                    _container, scatterData.Type, _slotSession.CityId, ViewContext, Canvas, @params
                );
            }

            // Works like the scatter branch, except that the converter depends only on the city
            // and the module is always BonusWheel.
            if (_parameters.Data is IWheelBonusGameData wheelBonusData) {
                bool isRestore = wheelBonusData is WheelBonusGameRestoreData;
                var model = _convertersProvider.GetWheelBonusConverter(_slotSession.CityId)
                    .Convert(wheelBonusData.Frame, isRestore);
                
                var @params = new PickGameParams {
                    Model = model,
                    ModuleId = SlotModule.BonusWheel,
                    InitAmount = _parameters.Data.InitAmount - model.InitialState.GetTotalWin(PickGameRewardType.Coins)
                };
                
                _gameController = _pickGamesFactory.CreateWheelBonusGame(
                    _container, _slotSession.CityId, ViewContext, Canvas, @params
                );
            }

            if (_parameters.Data is IMiniPickGameData miniGameData) {
                bool isRestore = miniGameData is MiniPickGameRestoreData;
                // The bonus game index from the scatter state selects both the converter and,
                // through the factory, the concrete mini game for this city.
                int gameIndex = miniGameData.Frame.ScatterState.BonusGameIndex;
                var model = _convertersProvider.GetMiniGameConverter(_slotSession.CityId, gameIndex)
                    .Convert(miniGameData.Frame, isRestore);
                
                // Unlike the other branches, the starting amount is the frame's StartCoins, with
                // nothing subtracted.
                var @params = new PickGameParams {
                    Model = model, 
                    GameIndex = gameIndex,
                    ModuleId = SlotModule.MiniGame,
                    InitAmount = miniGameData.Frame.ScatterState.CommonData.StartCoins
                };
                
                _gameController = _pickGamesFactory.CreateMiniGame(
                    _container, _slotSession.CityId, gameIndex, ViewContext, Canvas, @params
                );
            }
        }

        protected override void OnStart()
        {
            // The child is attached before the adapter waits on it, and the cancel handler is
            // registered for the same span in which the child is active.
            AddController(_gameController);
            _navigationStack.Register(_cancellationHandler);

            this.WaitForResult(_gameController, OnGameControllerCompletedAsync);
        }

        /// <summary>
        /// Results other than canceled or completed leave the adapter incomplete. The handler does
        /// all its work synchronously, so it returns an already finished task.
        /// </summary>
        private Task OnGameControllerCompletedAsync(ControllerBase ctrl, PickGameResultBase result)
        {
            if (result is PickGameCanceledResult) {
                Complete(new PickGameCanceledResult(this));
            } else if (result is PickGameCompletedResult resultData) {
                SpinResultModel lastResponse = resultData.LastResponse;
                
                // Marking the first frame of the game's own type as played changes the response
                // object that is passed upward. A response with no such frame is forwarded
                // unchanged.
                if (_parameters.Data is IScatterPickGameData) {
                    ScatterGameFrameModel scatterFrame = lastResponse.Frames.GetFirstOfTypeOrDefault<ScatterGameFrameModel>();
                    if (scatterFrame != null) {
                        scatterFrame.IsPlayed = true;
                    }
                }
                
                if (_parameters.Data is IWheelBonusGameData) {
                    BonusWheelFrameModel wheelFrame = lastResponse.Frames.GetFirstOfTypeOrDefault<BonusWheelFrameModel>();
                    if (wheelFrame != null) {
                        wheelFrame.IsPlayed = true;
                    }
                }
                
                if (_parameters.Data is IMiniPickGameData) {
                    MiniGameFrameModel miniFrame = lastResponse.Frames.GetFirstOfTypeOrDefault<MiniGameFrameModel>();
                    if (miniFrame != null) {
                        miniFrame.IsPlayed = true;
                    }
                }
                
                // The adapter names itself as the source but keeps the child's response and win
                // amount.
                Complete(new PickGameCompletedResult(this, lastResponse, resultData.WinAmount));
            }

            return TaskUtils.CompletedTask;
        }

        protected override void OnStop() {
            // The child is disposed separately in OnDispose; unregistering here pairs with the
            // Register call in OnStart.
            RemoveController(_gameController, false);
            _navigationStack.Unregister(_cancellationHandler);
        }

        protected override void OnDispose() {
            _gameController.DisposeIfNotNull();
        }

        private static CancelResult OnCancelled() {
            return CancelResult.Skipped;
        }
    }
}
