/*
 * Declares a Try-pattern factory that builds a mini-game controller from a model, view context and
 * canvas, returning whether it succeeded.
 */
using BB.Bingo.RoomModules.MiniGames.Common.Models;
using BB.Controllers;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.MiniGames.Common
{
    public interface IMiniGameFactory
    {
        bool TryCreateMiniGameController(MiniGameModel model, IViewContext context, 
            ContainerNode canvas, out ControllerWithResultBase<MiniGameResultBase> controller);
    }
}
