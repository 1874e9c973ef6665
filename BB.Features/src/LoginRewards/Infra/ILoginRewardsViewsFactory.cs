/*
 * Internal factory that creates login rewards views asynchronously; each result is wrapped in an
 * OperationResult and each call can be cancelled by token. The main view and the two star views
 * come back as single instances. Credits and powerups come back as read-only lists of fly views,
 * and each of those calls takes an item count.
 */
using BB.Features.LoginRewards.Views;
using Core;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.LoginRewards.Infra
{
    internal interface ILoginRewardsViewsFactory
    {
        Task<OperationResult<ILoginRewardsView>> CreateLoginRewardsViewAsync(CancellationToken token);
        Task<OperationResult<IReadOnlyList<ILoginRewardFlyView>>> CreateCreditsAsync(int creditsCount, CancellationToken token);
        Task<OperationResult<IReadOnlyList<ILoginRewardFlyView>>> CreatePowerupsAsync(int powerupCount, CancellationToken token);
        Task<OperationResult<ILoginRewardsWidgetStarsView>> CreateCreditStarsAsync(CancellationToken token);
        Task<OperationResult<ILoginRewardsWidgetStarsView>> CreatePowerupStarsAsync(CancellationToken token);
    }
}
