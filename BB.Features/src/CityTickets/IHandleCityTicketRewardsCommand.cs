/*
 * Declares an asynchronous command that handles a sequence of city ticket ints within a
 * controller.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.CityTickets
{
    public interface IHandleCityTicketRewardsCommand
    {
        Task ExecuteAsync(ControllerBase controller, IEnumerable<int> tickets);
    }
}
