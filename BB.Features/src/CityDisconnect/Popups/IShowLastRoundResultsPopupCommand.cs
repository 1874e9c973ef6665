/*
 * Declares an asynchronous, cancellable command that shows the last round results popup for a
 * city's rewards within a view context, noting whether the round was forfeited.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.CityDisconnect.Popups
{
    public interface IShowLastRoundResultsPopupCommand
    {
        Task ExecuteAsync(
            IReadOnlyCollection<RewardModel> rewards,
            int cityId,
            IViewContext viewContext, 
            bool forfeitInRound, 
            CancellationToken token);
    }
}
