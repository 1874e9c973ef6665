/*
 * Pairs a reward with a label string for display.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.FeaturedSystem.Dto
{
        public class RewardViewDto
        {
                public RewardDto reward;

                public string label;
        }
}
