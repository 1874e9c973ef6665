/*
 * Declares an asynchronous, cancellable factory of the extended last round results popup for a
 * city. It takes the city's rewards and whether the round was forfeited, and the task yields an
 * operation result interface.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.Views;
using BB.Features.Models.Rewards;
using Core;

namespace BB.Features.CityDisconnect.Popups.LastRoundResultsExtended
{
    internal interface ILastRoundResultsExtendedPopupFactory
    {
        Task<IOperationResult<ILastRoundResultsExtendedPopup>> CreateAsync(
            int cityId,
            bool isForfeit, 
            IEnumerable<RewardModel> rewards, 
            CancellationToken token);
    }
}
