/*
 * Plain data models for the wheel of offers: the overall state with its endpoints, the meter
 * progress, and the spun wheel's sectors, selected sector and cost.
 */
using System.Collections.Generic;

using BB.Features.Models.Rewards;

namespace BB.Features.WheelOfOffers.Models
{
    public class WheelOfOffersModel
    {
        public bool IsActive;
        public string AcceptEndpoint;
        public string DeclineEndpoint;
        public string SkipEndpoint;
        public WheelProgressModel WheelProgress;
        public WheelResultModel WheelResult;
    }

    public class WheelProgressModel
    {
        public static readonly WheelProgressModel None = new WheelProgressModel();

        public bool HasProgress;
        public float MinValue;
        public float MaxValue;
        public IReadOnlyList<WheelProgressRewardModel> CollectionItems;
    }

    public class WheelProgressRewardModel
    {
        public bool Processed;
        public RewardModel Reward;

        /// <summary>
        /// This reads Reward.Options, so the reward must have Options set; the converter creates
        /// Options for progress items only.
        /// </summary>
        public bool FillsMeter => Reward.Options.Weight > 0;
    }

    public class WheelResultModel
    {
        /// <summary>
        /// IsValid is false when the converter found required wheel fields missing, and the display
        /// command then refuses to show the wheel.
        /// </summary>
        public bool IsValid;
        public WheelOfOffersType WheelType;
        public int WheelId;
        public int TierId;
        public RewardModel[] WheelSectors;
        public RewardModel SelectedSector;
        public RewardModel[] Cost;
    }
}
