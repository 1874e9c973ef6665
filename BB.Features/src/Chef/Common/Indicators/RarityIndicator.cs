/*
 * Shows a rarity by switching to a state named "set_" plus its number.
 */
using BB.Features.Chef.Common.Indicators.Base;
using BB.Features.Models.Rewards;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Common.Indicators
{
    public class RarityIndicator : StateIndicatorBase
    {
        public RarityIndicator(AbstractNode rootNode, string nodeId) : base(rootNode, nodeId)
        {
        }

        public void SetRarity(RewardRarity rarity)
        {
            // The cast uses the enum's underlying value, so a rarity whose value is 2 selects
            // "set_2".
            SetRarity((int)rarity);
        }
        public void SetRarity(int rarity)
        {
            SetState($"set_{rarity}");
        }
    }
}
