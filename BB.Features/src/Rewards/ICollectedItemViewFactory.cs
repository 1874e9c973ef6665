/*
 * Creates a content view for a reward type and item id at a given size with options; IsSupported
 * tells which reward types it handles.
 */
using BB.Assets;
using BB.Features.Models.Rewards;
using Monosyne;

namespace BB.Features.Rewards
{
    public interface ICollectedItemViewFactory
    {
        /// <param name="id">IPrizeItemDef.Id</param>
        IContentView Create(RewardType rewardType, int id, Size size, CollectedItemViewFactoryOptions options);
        bool IsSupported(RewardType rewardType);
    }
}
