/*
 * Maps a MiniGameModel's Type to a concrete controller class and builds that controller through
 * the controller factory. The model is passed as the constructor argument, together with the given
 * view context and canvas. Monkey, Mole and Slots each produce a controller and a true result. Any
 * other type leaves the controller null and returns false, so callers must check the return value
 * before using the out parameter.
 */
using BB.Bingo.RoomModules.MiniGames.BettingGame.Mole;
using BB.Bingo.RoomModules.MiniGames.BettingGame.Monkey;
using BB.Bingo.RoomModules.MiniGames.Common.Models;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame;
using BB.Controllers;
using BB.Features.Communication.Authentication.Dto;
using BB.Logging;
using Monosyne.Scene.V3;
using XLog;
using Ioc;

namespace BB.Bingo.RoomModules.MiniGames.Common
{
    internal class MiniGameFactory : IMiniGameFactory
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("MiniGameFactory", LogCategory.Bingo);

        private readonly IControllerFactory _controllerFactory;

        public MiniGameFactory(IControllerFactory controllerFactory)
        {
            _controllerFactory = controllerFactory;
        }

        public bool TryCreateMiniGameController(
            MiniGameModel model,
            IViewContext context,
            ContainerNode canvas,
            out ControllerWithResultBase<MiniGameResultBase> controller)
        {
            controller = null;

            switch (model.Type)
            {
                case MiniGameType.Monkey:
                    Log.Info("MSTT minigame requested, creating...");
                    controller = CreateController<MonkeyGameController>(model, canvas, context);
                    break;

                case MiniGameType.Mole:
                    Log.Info("Mole Miner minigame requested, creating...");
                    controller = CreateController<MoleGameController>(model, canvas, context);
                    break;
                
                // A Slots model still yields a built controller and a true result.
                case MiniGameType.Slots:
                    controller = CreateController<SlotsMiniGameController>(model, canvas, context);
                    Log.Warn("Slots minigame requested, skipping...");
                    break;
                
                default:
                    Log.Warn("Unknown minigame requested, skipping...");
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The generic constraint keeps TController inside the result-producing controller
        /// hierarchy, which is what lets the built controller be cast back to
        /// ControllerWithResultBase of MiniGameResultBase.
        /// </summary>
        private ControllerWithResultBase<MiniGameResultBase> CreateController<TController>(
            MiniGameModel model, 
            ContainerNode container,
            IViewContext context) where TController : ControllerWithResultBase<MiniGameResultBase>
        {
            return (ControllerWithResultBase<MiniGameResultBase>)_controllerFactory
                .CreateEx<TController, MiniGameModel>(model)
                .WithContext(context)
                .WithCanvas(container)
                .Build();
        }
    }
}
