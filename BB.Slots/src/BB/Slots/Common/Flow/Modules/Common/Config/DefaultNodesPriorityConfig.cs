/*
 * Fills the five milestone phases with the default node order. In a sequential group each node is
 * registered after the one before it, while members of a parallel group share one predecessor.
 * Idle handles coins after the idle node, and starting fetches data and begins the spin side by
 * side. Started applies reel modifiers, stopping runs the stop actions before nudging, and stopped
 * covers rewards, win presentation and cleanup.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Nodes;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Nodes;
using BB.Slots.Common.Flow.Modules.BonusSpin.Nodes;
using BB.Slots.Common.Flow.Modules.CityProgress.Nodes;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.ExpandingWild.Nodes;
using BB.Slots.Common.Flow.Modules.GiftedSpin.Nodes;
using BB.Slots.Common.Flow.Modules.JackpotsV2.Nodes;
using BB.Slots.Common.Flow.Modules.MysterySymbol.Nodes;
using BB.Slots.Common.Flow.Modules.Nudge.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Bonus.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Delay.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Regular.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Nodes;
using BB.Slots.Common.Flow.Modules.PickGame.Nodes;
using BB.Slots.Common.Flow.Modules.PickOption.Nodes;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Nodes;
using BB.Slots.Common.Flow.Modules.ReelStopActions.Nodes;
using BB.Slots.Common.Flow.Modules.Spin.Nodes;
using BB.Slots.Common.Flow.Modules.SuperStack.Nodes;
using BB.Slots.Common.Flow.Modules.SwappingReels.Nodes;
using BB.Slots.Common.Flow.Modules.TransferringSymbols.Nodes;
using BB.Slots.Common.Flow.Modules.WildReels.V1.Nodes;
using BB.Slots.Common.Flow.Modules.WildReels.V2.Nodes;

namespace BB.Slots.Common.Flow.Modules.Common.Config
{
    internal sealed class DefaultNodesPriorityConfig : AbstractNodesPriorityConfig
    {
        public DefaultNodesPriorityConfig(IReelsFlowRegistrator registrator) : base(registrator)
        {
        }

        protected override void ConfigureIdleFlow(NodeGroupBuilderWrapper builder)
        {
            // OutOfCoinsNode follows IdleNode, whose result its task source receives.
            builder.CreateSequentialGroup("SlotIdleFlow")
                .WithNode<IdleNode>()
                .WithNode<OutOfCoinsNode>();
        }

        protected override void ConfigureStartingFlow(NodeGroupBuilderWrapper builder)
        {
            // Both nodes are registered under the same predecessor, the starting milestone.
            builder.CreateParallelGroup("SlotStartingFlow")
                .WithNode<GetNewDataNode>()
                .WithNode<SpinStartNode>();
        }

        protected override void ConfigureStartedFlow(NodeGroupBuilderWrapper builder)
        {
            var group = builder.CreateSequentialGroup("SlotStartedFlow");
            // Player sync and city progress share one predecessor, and the next node in this group
            // is registered with the pair as its parent.
            group.CreateParallelGroup("SyncPlayerData")
                .WithNode<SyncPlayerNode>()
                .WithNode<CityProgressUpdateNode>();
            // The apply nodes are chained in the listed order, so reordering these lines changes
            // which modifier is applied first.
            group.WithNode<SwappingReelsApplyNode>();
            group.WithNode<SuperStackApplyNode>();
            group.WithNode<ProgressiveOverlayApplyNode>();
            group.WithNode<UnifiedProgressiveUpdateNode>();
            group.WithNode<MysterySymbolApplyNode>();
            // Both wild reel nodes are registered after MysterySymbolApplyNode as one parallel
            // pair.
            group.CreateParallelGroup("ApplyWildReels")
                .WithNode<WildReelsV1ApplyNode>()
                .WithNode<WildReelsV2Node>();
        }

        protected override void ConfigureStoppingFlow(NodeGroupBuilderWrapper builder)
        {
            var group = builder.CreateSequentialGroup("SlotStoppingFlow");
            // NudgeNode is registered with this pair as its parent, after both spin stop and the
            // reel stop animation.
            group.CreateParallelGroup("SpinStopActions")
                .WithNode<SpinStopNode>()
                .WithNode<ReelStopAnimationNode>();
            group.WithNode<NudgeNode>();
        }

        protected override void ConfigureStoppedFlow(NodeGroupBuilderWrapper builder)
        {
            var group = builder.CreateSequentialGroup("SlotStoppedFlow");
            group.WithNode<PlayerLevelUpNode>();
            group.WithNode<MysterySymbolRemoveNode>();
            group.WithNode<TransferringSymbolsNode>();
            // In this nested sequential group the overlay is removed before the unified
            // progressive advances. ExpandingWildNode then follows the whole group.
            var progressiveOverlay = group.CreateSequentialGroup("PersonalProgressive");
            progressiveOverlay.WithNode<ProgressiveOverlayRemoveNode>();
            progressiveOverlay.WithNode<UnifiedProgressiveAdvanceNode>();
            group.WithNode<ExpandingWildNode>();
            group.WithNode<JackpotsV2Node>();
            group.WithNode<NoBigWinCollectionRewardsNode>();
            group.WithNode<ProgressiveJackpotNode>();
            // Two branches share ProgressiveJackpotNode as predecessor. One is the reward chain:
            // rewards, big win, gifted spins, delay, pick option, bonus spins, city level up and
            // pick game. The other is the regular and bonus payline win pair.
            var winPresentation = group.CreateParallelGroup("SpinWinPresentation");
            var rewardsAndLoopFlow = winPresentation.CreateSequentialGroup("RewardsAndLoopFlow");
            rewardsAndLoopFlow.WithNode<SpinRewardsNode>();
            rewardsAndLoopFlow.WithNode<StartBigWinWheelsNode>();
            rewardsAndLoopFlow.WithNode<BigWinPopupNode>();
            rewardsAndLoopFlow.WithNode<BigWinCollectionRewardsNode>();
            rewardsAndLoopFlow.WithNode<FinishGiftedSpinsNode>();
            rewardsAndLoopFlow.WithNode<DelayNode>();
            rewardsAndLoopFlow.WithNode<PickOptionNode>();
            rewardsAndLoopFlow.WithNode<StartBonusSpinsNode>();
            rewardsAndLoopFlow.WithNode<CityLevelUpNode>();
            rewardsAndLoopFlow.WithNode<StartPickGameNode>();
            var paylinesLoopFlow = winPresentation.CreateParallelGroup("PaylinesWinFlow");
            paylinesLoopFlow.WithNode<RegularPaylineWinNode>();
            paylinesLoopFlow.WithNode<BonusPaylineWinNode>();
            // Registered with the whole SpinWinPresentation group as its parent, so it follows
            // both the reward chain and the payline wins.
            group.WithNode<UnifiedProgressiveResetNode>();
            // Regular and bonus payline loops both register after UnifiedProgressiveResetNode.
            var paylinesWinFlow = group.CreateParallelGroup("PaylinesLoopFlow");
            paylinesWinFlow.WithNode<RegularPaylineLoopNode>();
            paylinesWinFlow.WithNode<BonusPaylineLoopNode>();
            // Cleanup removes super stack, wild reels and swapping reels before FinishPassNode.
            // The base class appends SlotDoneMilestone after this group.
            var finishFlow = group.CreateSequentialGroup("FinishFlow");
            finishFlow.WithNode<SuperStackRemoveNode>();
            finishFlow.WithNode<WildReelsV1RemoveNode>();
            finishFlow.WithNode<SwappingReelsRemoveNode>();
            finishFlow.WithNode<FinishPassNode>();
        }
    }
}
