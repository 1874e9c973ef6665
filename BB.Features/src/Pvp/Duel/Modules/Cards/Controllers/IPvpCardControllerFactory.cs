/*
 * Builds the controllers for one card model from the duel view and the view context. The result is
 * a sequence, so one card can produce several controllers.
 */
namespace BB.Features.Pvp.Duel.Modules.Cards.Controllers
{
    using System.Collections.Generic;

    using BB.Controllers;
    using BB.Features.Pvp.Duel.Communication.Models;
    using BB.Features.Pvp.Duel.Views;

    internal interface IPvpCardControllerFactory
    {
        IEnumerable<ControllerBase> Create(PvpCardModel card, IPvpDuelView duelView, IViewContext viewContext);
    }
}
