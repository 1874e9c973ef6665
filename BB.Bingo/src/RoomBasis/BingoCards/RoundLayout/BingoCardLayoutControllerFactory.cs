/*
 * Creates the card layout controller for a round by asking the create-controller command for a
 * controller of the generic type TCardLayoutController, so the concrete layout is fixed by the
 * type argument chosen for this factory.
 */
using BB.Commands;
using BB.Controllers;
using Ioc;
using JetBrains.Annotations;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.BingoCards.RoundLayout
{
    [UsedImplicitly]
    internal class BingoCardLayoutControllerFactory<TCardLayoutController>:
        IBingoCardLayoutControllerFactory where TCardLayoutController: CardLayoutControllerBase
    {
        [NotNull] private readonly ICreateControllerCommand _createControllerCommand;

        public BingoCardLayoutControllerFactory([NotNull] ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public CardLayoutControllerBase CreateCardLayoutController(
            Parameters parameters,
            [NotNull] IViewContext viewContext,
            [NotNull] ContainerNode canvas)
        {
            // Passes the card parameters, view context and canvas, with no prepare action and no
            // container.
            return _createControllerCommand.CreateController<TCardLayoutController, Parameters>(
                parameters,
                prepareAction: null,
                viewContext,
                canvas,
                container: null);
        }
    }
}
