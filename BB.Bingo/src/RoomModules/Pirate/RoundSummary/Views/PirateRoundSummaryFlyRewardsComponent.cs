/*
 * Resolves placeholder nodes for flying rewards under one root. The announce placeholder is found
 * once; fly placeholders are found by a name built from the total reward count and the index. E.g.
 * 3 rewards, index 1 gives "placeholder_3_1".
 */
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Pirate.RoundSummary.Views
{
    internal class PirateRoundSummaryFlyRewardsComponent : IPirateRoundSummaryFlyRewardsComponent
    {
        private readonly AbstractNode _rootNode;

        public PirateRoundSummaryFlyRewardsComponent(ContainerNode rootNode)
        {
            _rootNode = rootNode;
            AnnouncePlaceholder = _rootNode.FindById<ContainerNode>("anounce_placeholder");
        }

        public ContainerNode AnnouncePlaceholder { get; }

        public ContainerNode GetFlyRewardsPlaceholder(int rewardsTotalAmount, int rewardPlaceholderIndex) =>
            _rootNode.FindById<ContainerNode>($"placeholder_{rewardsTotalAmount}_{rewardPlaceholderIndex}");
    }
}
