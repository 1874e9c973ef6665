/*
 * Creates a card layout controller from parameters, a view context and the canvas container.
 */
using BB.Controllers;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.BingoCards.RoundLayout;

internal interface IBingoCardLayoutControllerFactory {
    CardLayoutControllerBase CreateCardLayoutController(Parameters parameters, IViewContext viewContext, ContainerNode canvas);
}
