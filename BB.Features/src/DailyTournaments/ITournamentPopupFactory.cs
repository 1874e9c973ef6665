/*
 * Creates any popup type constrained to ITournamentPopup for a controller and returns it in an
 * operation result.
 */
using BB.Controllers;
using BB.Features.DailyTournaments.Views;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.DailyTournaments
{
    public interface ITournamentPopupFactory
    {
        Task<OperationResult<TPopup>> CreatePopupAsync<TPopup>(ControllerBase controller, CancellationToken cancellationToken) 
            where TPopup : ITournamentPopup;
    }
}
