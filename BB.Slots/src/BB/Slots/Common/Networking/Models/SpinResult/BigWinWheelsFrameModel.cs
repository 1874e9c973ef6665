/*
 * Frame for the big-win wheels game, holding coin multipliers, rewards, the game model and a
 * purchase feature. The Has properties let callers branch without their own null checks:
 * HasRewards is false for a null or empty array, the other two only test for null.
 */
using BB.Features.FeaturedSystem.Dto;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class BigWinWheelsFrameModel : FrameModel
    {
        public int CoinsMultiplier;
        public int CoinsMultiplierForPurchase;
        public RewardModel[] Rewards;
        public BigWinWheelsModel BigWinGame;
        public FeatureDto PurchaseFeature;

        public bool HasGameModel => BigWinGame != null;
        public bool HasRewards => !Rewards.IsNullOrEmpty();
        public bool HasPurchaseFeature => PurchaseFeature != null;
    }
}
