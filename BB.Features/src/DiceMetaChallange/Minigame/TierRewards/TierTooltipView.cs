/*
 * Tooltip for one tier, given its 1-based tier number and its root node. It exposes a rewards
 * component wrapped around the rewards_cont child.
 */
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.TierRewards
{
    internal class TierTooltipView : ITierTooltipView
    {
        public IRewardsComponent RewardsComponent { get; }
        private readonly int _tier;
        private readonly ControlNode _rootNode;

        public TierTooltipView(int tier, ControlNode rootNode)
        {
            _tier = tier;
            _rootNode = rootNode;
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_cont");
        }

        public void Configure(int currentTier)
        {
            // Tiers below the current one are dimmed, and the current and later tiers show the
            // default state; for example, current tier 3 dims tiers 1 and 2.
            _rootNode.ToState(_tier < currentTier ? "dimm" : "default");
        }
    }
}
