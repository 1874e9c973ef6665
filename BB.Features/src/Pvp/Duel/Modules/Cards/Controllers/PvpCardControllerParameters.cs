/*
 * Holds the card model handed to a card controller and its animations controller.
 */
using BB.Features.Pvp.Duel.Communication.Models;

namespace BB.Features.Pvp.Duel.Modules.Cards.Controllers
{
    internal class PvpCardControllerParameters
    {
        public PvpCardControllerParameters(PvpCardModel card)
        {
            Card = card;
        }

        public PvpCardModel Card { get; }
    }
}
