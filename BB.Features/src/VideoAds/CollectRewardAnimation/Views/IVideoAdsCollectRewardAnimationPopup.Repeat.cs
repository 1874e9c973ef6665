/*
 * Internal reward animation popup with a Unit result that accepts added reward views and a reward
 * amount text.
 */
using Monosyne;

using BB.Assets;

namespace BB.Features.VideoAds.CollectRewardAnimation.Views
{
    internal interface IVideoAdsCollectRewardAnimationPopup : IContentViewWithResult<Unit>
    {
        void AddRewardView(IContentView view);

        void SetRewardAmountText(string amountText);
    }
}
