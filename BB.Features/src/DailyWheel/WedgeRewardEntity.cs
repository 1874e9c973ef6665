/*
 * Bundles one wheel wedge's id, type, views and reward model with its wedge info, and derives the
 * amounts to display. When the wedge info marks the reward as multiplier-affected, the amounts
 * come from that info; otherwise both come from the model.
 */
using BB.Assets;
using BB.Features.DailyWheel.Communication.Dto;
using BB.Features.DailyWheel.Communication.Models;
using BB.Features.Models.Rewards;
using BB.Utils;
using ArgumentOutOfRangeException = System.ArgumentOutOfRangeException;

namespace BB.Features.DailyWheel
{
    public class WedgeRewardEntity
    {
        private readonly WedgeRewardInfoModel _wedgeRewardInfoModel;

        public readonly int WedgeId;
        public readonly WedgeType WedgeType;
        public readonly IContentView RewardView;
        public readonly RewardModel Model;
        public readonly IContentView WedgeBackground;

        public WedgeRewardEntity(
            int wedgeId,
            IContentView rewardView,
            RewardModel model,
            WedgeRewardInfoModel wedgeRewardInfo,
            IContentView wedgeBackground,
            WedgeType wedgeType)
        {
            WedgeId = wedgeId;
            RewardView = rewardView;
            Model = model;
            WedgeBackground = wedgeBackground;
            WedgeType = wedgeType;
            _wedgeRewardInfoModel = wedgeRewardInfo;
        }

        /// <summary>
        /// The initial and final amounts differ only for multiplier-affected rewards. For example,
        /// Amount 100 and MultipliedAmount 300 give 100 then 300; otherwise both equal
        /// Model.Amount.
        /// </summary>
        public long InitialAmountValue => IsRewardPrsAffected()
            ? _wedgeRewardInfoModel.Amount
            : Model.Amount;

        public long FinalAmountValue => IsRewardPrsAffected()
            ? _wedgeRewardInfoModel.MultipliedAmount
            : Model.Amount;

        /// <summary>
        /// Returns false for collection, free collection, album sticker and reward container types
        /// and true for every other type.
        /// </summary>
        public bool IsRewardWithAmountText()
        {
            return Model.Type.NotIn(RewardType.Collection, RewardType.FreeCollection, 
                RewardType.AlbumSticker, RewardType.RewardContainer);
        }

        public bool IsRewardPrsAffected()
        {
            return _wedgeRewardInfoModel.PrsMultiplierAffected;
        }
    }
}
