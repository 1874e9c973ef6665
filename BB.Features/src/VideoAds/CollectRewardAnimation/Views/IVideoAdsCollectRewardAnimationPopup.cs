/*
 * Popup contract for reward animation: it takes a reward view and amount text and yields a Unit
 * result.
 */
using BB.Assets;
using Monosyne;

namespace BB.Features.VideoAds.CollectRewardAnimation.Views
{
    public interface IVideoAdsCollectRewardAnimationPopup : IContentViewWithResult<Unit>
    {
        void AddRewardView(IContentView rewardView);
        void SetRewardAmountText(string amountText);
    }
}
