/*
 * Creates freebies views asynchronously, each wrapped in an OperationResult and cancellable by
 * token. The tile comes from a FreebieTileModel. The reward box and the collect popup take a skin
 * and a RewardModel, the VIP icon and overlay take only a skin, and the VIP reward box particles
 * need neither. The returned types are the ones the popup's SetBoxAnimationView and
 * SetVipIconAnimationViews accept.
 */
using BB.Features.Models.Rewards;
using BB.Features.Store.Extensions.Freebies.CollectRewards.Views;
using BB.Features.Store.Extensions.Freebies.CollectRewards.Views.Popups;
using BB.Features.Store.Extensions.Freebies.Communication.Models;
using BB.Features.Store.Extensions.Freebies.Tile.Views;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Store.Extensions.Freebies.Common
{
    internal interface IFreebiesViewFactory
    {
        Task<OperationResult<IFreebieTileView>> CreateFreebieTileViewAsync(FreebieTileModel tileModel, CancellationToken token);
        Task<OperationResult<IFreebiesRewardBoxAnimationView>> CreateRewardBoxViewAsync(string skin, RewardModel rewardModel, CancellationToken token);
        Task<OperationResult<IFreebiesRewardBoxParticlesView>> CreateVipRewardBoxParticlesViewAsync(CancellationToken token);
        Task<OperationResult<IFreebiesCollectRewardAnimationPopup>> CreateFreebiesCollectRewardAnimationPopupAsync(string skin, RewardModel rewardModel, CancellationToken token);
        Task<OperationResult<IFreebiesVipIconView>> CreateVipIconViewAsync(string skin, CancellationToken token);
        Task<OperationResult<IFreebiesVipIconOverlayView>> CreateVipIconOverlayViewAsync(string skin, CancellationToken token);
    }
}
