/*
 * Builds the controllers for one card and chooses them by whether the card belongs to the user. A
 * user card gets four controllers: the card, the bingo button, card animations and squares
 * animations. An opponent card gets the card and its animations. Each controller is created in a
 * placeholder of the matching user or opponent card component, and the returned array is left for
 * the caller to add.
 */
using System.Collections.Generic;
using BB.Commands;
using BB.Controllers;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Modules.Cards.Layout;
using BB.Features.Pvp.Duel.Views;

namespace BB.Features.Pvp.Duel.Modules.Cards.Controllers
{
    internal class PvpCardControllerFactory : IPvpCardControllerFactory
    {
        private readonly ICreateControllerCommand            _createControllerCommand;
        private readonly IPvpOpponentCardComponent           _opponentCardComponent;
        private readonly IPvpUserCardComponent               _userCardComponent;

        public PvpCardControllerFactory(ICreateControllerCommand createControllerCommand,
            IPvpUserCardComponent userCardComponent, IPvpOpponentCardComponent opponentCardComponent)
        {
            _createControllerCommand  = createControllerCommand;
            _userCardComponent        = userCardComponent;
            _opponentCardComponent    = opponentCardComponent;
        }

        public IEnumerable<ControllerBase> Create(PvpCardModel card, IPvpDuelView duelView, IViewContext viewContext)
        {
            // IsUserCard alone picks the branch; every card that is not the user's is treated as
            // an opponent card.
            if (!card.IsUserCard)
            {
                return CreateOpponentControllers(card, viewContext);
            }

            return CreateUserControllers(card, viewContext);
        }

        private ControllerBase[] CreateUserControllers(PvpCardModel card, IViewContext viewContext)
        {
            // One parameters object is shared by the card controller and the card animations
            // controller, so both see the same card model.
            var parameters = new PvpCardControllerParameters(card);

            // The bingo button and squares animations controllers get no card parameters; the
            // bingo button takes everything it needs from its injected views factory, aggregator
            // and event bus.
            return new ControllerBase[]
            {
                _createControllerCommand.CreateController<PvpUserCardController, PvpCardControllerParameters>(parameters, null, viewContext, _userCardComponent.CardPlaceholder),
                _createControllerCommand.CreateController<PvpBingoButtonController>(null, viewContext, _userCardComponent.BingoButtonPlaceholder),
                _createControllerCommand.CreateController<PvpUserCardAnimationsController, PvpCardControllerParameters>(parameters, null, viewContext, _userCardComponent.CardAnimationsPlaceholder),
                _createControllerCommand.CreateController<PvpSquaresAnimationsController>(null, viewContext, _userCardComponent.SquaresAnimationsPlaceholder)
            };
        }

        private ControllerBase[] CreateOpponentControllers(PvpCardModel card, IViewContext viewContext)
        {
            // As for the user card, one parameters object is shared by the opponent card
            // controller and its animations controller.
            var parameters = new PvpCardControllerParameters(card);

            return new ControllerBase[]
            {
                _createControllerCommand.CreateController<PvpOpponentCardController, PvpCardControllerParameters>(parameters, null, viewContext, _opponentCardComponent.CardPlaceholder),
                _createControllerCommand.CreateController<PvpOpponentCardAnimationsController, PvpCardControllerParameters>(parameters, null, viewContext, _opponentCardComponent.CardAnimationsPlaceholder)
            };
        }
    }
}
