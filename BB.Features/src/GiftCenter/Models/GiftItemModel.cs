/*
 * Plain data holder that pairs a reward type with its content view, feature model, gifted item
 * messages and status, without behavior of its own.
 */
using BB.Features.Models.Rewards;
using BB.Assets;
using BB.Features.FeaturedSystem.Features.Model;
using Monosyne.Scene.V3;
using BB.Features.Communication.Gifts.Dto;

namespace BB.Features.GiftCenter.Models
{
    public class GiftItemModel
    {
        public RewardType ItemType;
        
        public IContentView View;
        
        public FeatureModel FeatureModel;
        
        public GiftedItemMessageDto[] GiftMessages;
        
        public GiftedItemStatus Status;
    }
}
