/*
 * Shows an already built reward animation popup, taking a caller-supplied showing scenario as a
 * Func<Task>. It also takes a view context and a token that can cancel it.
 */
using BB.Controllers;
using BB.Features.Store.Extensions.Freebies.CollectRewards.Views.Popups;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Store.Extensions.Freebies.CollectRewards.Commands
{
    internal interface IShowFreebiesCollectRewardAnimationPopupCommand
    {
        Task ExecuteAsync(
            IFreebiesCollectRewardAnimationPopup freebiesCollectRewardAnimationPopup,
            Func<Task> showingScenario,
            IViewContext viewContext,
            CancellationToken token);
    }
}
