using BB.Features.Models.Rewards;

namespace BB.Features.PlayerTournament.Models
{
    /// <summary>
    /// One prize tier: a rank range from StartRank to an optional EndRank, with a description and
    /// rewards. A null EndRank leaves the tier with only a start rank.
    /// </summary>
    public class PrizeModel
    {
        public readonly int StartRank;
        public readonly int? EndRank;
        public readonly string Description;
        public readonly RewardModel[] Rewards;

        public PrizeModel(int startRank, int? endRank, string description, RewardModel[] rewards)
        {
            StartRank = startRank;
            EndRank = endRank;
            Description = description;
            Rewards = rewards;
        }
    }
}
