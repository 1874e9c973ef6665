/*
 * Pairs a reward model with a display label; both are set once at construction.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.FeaturedSystem.Components.Model
{
    public class RewardViewModel
    {
        public readonly RewardModel Model;
        public readonly string Label;

        public RewardViewModel(RewardModel model, string label)
        {
            Model = model;
            Label = label;
        }
    }
}
