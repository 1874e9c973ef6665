/*
 * Shows the summary popup for a controller as one awaitable, cancellable step. Its summary model
 * comes from the units factory at creation.
 */
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using BB.Controllers;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Units
{
    internal interface IWomenSoccerSummaryPopupUnit
    {
        Task ShowAsync(ControllerBase controller, CancellationToken token);
    }
}
