/*
 * Creates the level up popup, then its flying rewards and widget stars. Both of those calls take
 * the created popup, so CreatePopupAsync must succeed first, and every call takes a
 * CancellationToken.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.LevelUp.Models;
using BB.Features.LevelUp.Views;
using BB.Features.VisitAnimator.View;
using Core;

namespace BB.Features.LevelUp.Infrastructure
{
    internal interface ILevelUpPopupViewFactory
    {
        Task<IOperationResult<ILevelUpPopup>> CreatePopupAsync(CancellationToken token);
        Task<IOperationResult> CreateFlyingRewardsAsync(ILevelUpPopup popup, LevelUpPopupModel model, CancellationToken token);
        Task<IOperationResult> CreateWidgetStarsAsync(ILevelUpPopup popup, CancellationToken token);
    }
}
