/*
 * Internal factory that asynchronously builds three video ads views: the collect reward popup from
 * a reward model, the store tile from a tile model and the tutorial tooltip from an asset name.
 * Each view comes wrapped in an OperationResult that callers check before using the view, and each
 * call takes a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

using Core;

using BB.Features.VideoAds.CollectRewardAnimation.Views;
using BB.Features.Models.Rewards;
using BB.Features.Store.Extensions.VideoAds.Communication.Models;
using BB.Features.Store.Extensions.VideoAds.Tile.Views;
using BB.Features.Store.Extensions.VideoAds.Tutorial.Views;

namespace BB.Features.VideoAds.Common
{
    internal interface IVideoAdsViewFactory
    {
        Task<OperationResult<IVideoAdsCollectRewardAnimationPopup>> CreateCollectRewardPopupAsync(RewardModel rewardModel, CancellationToken token);
        Task<OperationResult<IVideoAdsTileView>> CreateStoreTileViewAsync(VideoAdsTileModel tileModel, CancellationToken token);
        Task<OperationResult<IVideoAdsTutorialTooltipView>> CreateTutorialTooltipViewAsync(string asset, CancellationToken token);
    }
}
