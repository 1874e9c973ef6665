/*
 * Holds one snapshot of round state: current and last round numbers, the progress value, and the
 * reward arrays for the current round and for the final prize. All of it is set at construction
 * and is read-only afterwards.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Bingo.RoomModules.MetaChallenge.Common.Models
{
    internal class MetaChallengeRoundInfoModel
    {
        public readonly int CurrentRound;
        public readonly int MaxRound;
        /// <summary>
        /// This is the raw value that the top widget controller writes into the progress bar. The
        /// controller treats CurrentRound equal to MaxRound as the last round.
        /// </summary>
        public readonly int Progress;
        public readonly RewardModel[] CurrentRewards;
        public readonly RewardModel[] FinalRewards;
        public MetaChallengeRoundInfoModel(
            int currentRound, 
            int maxRound, 
            int progress, 
            RewardModel[] currentRewards, 
            RewardModel[] finalRewards)
        {
            CurrentRound = currentRound;
            MaxRound = maxRound;
            Progress = progress;
            CurrentRewards = currentRewards;
            FinalRewards = finalRewards;
        }
    }
}
