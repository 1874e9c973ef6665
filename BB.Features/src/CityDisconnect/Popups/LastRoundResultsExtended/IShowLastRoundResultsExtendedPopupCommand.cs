/*
 * Declares an asynchronous, cancellable command that shows the extended last round results for a
 * city's rewards within a view context, noting whether the round was forfeited.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.CityDisconnect.Popups.LastRoundResultsExtended
{
    internal interface IShowLastRoundResultsExtendedPopupCommand
    {
        Task ExecuteAsync(
            IReadOnlyCollection<RewardModel> rewards,
            int cityId,
            bool isForfeit,
            IViewContext viewContext,
            CancellationToken token);
    }
}
