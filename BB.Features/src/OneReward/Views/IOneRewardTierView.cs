/*
 * Declares a content view that owns disposables and shows a tier and a boost type that can each be
 * set.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.OneReward.Views
{
    public interface IOneRewardTierView : IContentView, IDisposableOwner
    {
        void SetTier(OneRewardTier tier);
        void SetBoostType(OneRewardBoostType boostType);
    }
}
