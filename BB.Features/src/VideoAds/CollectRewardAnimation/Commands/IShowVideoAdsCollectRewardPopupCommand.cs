/*
 * Asynchronously shows the video ads collect reward popup for a reward model in a view context,
 * cancellable by token.
 */
using System.Threading;
using System.Threading.Tasks;

using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.VideoAds.CollectRewardAnimation.Commands
{
    public interface IShowVideoAdsCollectRewardPopupCommand
    {
        Task ExecuteAsync(RewardModel rewardModel, IViewContext viewContext, CancellationToken token);
    }
}
