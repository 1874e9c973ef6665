/*
 * Try-pattern factory that builds a controller producing a PickGameResultBase from pick-game data,
 * a view context and a canvas node, and returns a bool for success.
 */
using BB.Controllers;
using BB.Slots.Features.PickGames.Common;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.SelectionGames.Info
{
    internal interface ISelectionGamesFactory
    {
        bool TryCreateGame(PickGameData data, IViewContext context, ContainerNode canvas, out ControllerWithResultBase<PickGameResultBase> game);
    }
}
