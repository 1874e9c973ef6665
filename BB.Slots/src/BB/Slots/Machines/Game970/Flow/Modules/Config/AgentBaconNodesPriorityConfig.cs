/*
 * Defines the Game970 spin pipeline as named node groups for the idle, starting, started, stopping
 * and stopped phases. Sequential groups keep the order in which nodes are listed, and parallel
 * groups place their nodes side by side. Groups nest, so a parallel group inside a sequence acts
 * as one step of that sequence.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Nodes;
using BB.Slots.Common.Flow.Modules.BonusSpin.Nodes;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Nodes;
using BB.Slots.Common.Flow.Modules.Common.Config;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.JackpotsV2.Nodes;
using BB.Slots.Common.Flow.Modules.MysterySymbol.Nodes;
using BB.Slots.Common.Flow.Modules.CityProgress.Nodes;
using BB.Slots.Common.Flow.Modules.ExpandingWild.Nodes;
using BB.Slots.Common.Flow.Modules.GiftedSpin.Nodes;
using BB.Slots.Common.Flow.Modules.Nudge.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Nodes;
using BB.Slots.Common.Flow.Modules.SwappingReels.Nodes;
using BB.Slots.Common.Flow.Modules.ReelStopActions.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Bonus.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Delay.Nodes;
using BB.Slots.Common.Flow.Modules.PickGame.Nodes;
using BB.Slots.Common.Flow.Modules.PickOption.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Regular.Nodes;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Nodes;
using BB.Slots.Common.Flow.Modules.SuperStack.Nodes;
using BB.Slots.Common.Flow.Modules.Spin.Nodes;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Nodes;
using BB.Slots.Common.Flow.Modules.TransferringSymbols.Nodes;
using BB.Slots.Common.Flow.Modules.WildReels.V1.Nodes;
using BB.Slots.Common.Flow.Modules.WildReels.V2.Nodes;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Nodes;

namespace BB.Slots.Machines.Game970.Flow.Modules.Config
{
    internal class AgentBaconNodesPriorityConfig : AbstractNodesPriorityConfig
    {
        public AgentBaconNodesPriorityConfig(IReelsFlowRegistrator registrator) : base(registrator)
        {
        }
        
        protected override void ConfigureIdleFlow(NodeGroupBuilderWrapper builder)
        {
            // The idle node is placed ahead of the out-of-coins check in this sequence.
            builder.CreateSequentialGroup("SlotIdleFlow")
                .WithNode<IdleNode>()
                .WithNode<OutOfCoinsNode>();
        }

        protected override void ConfigureStartingFlow(NodeGroupBuilderWrapper builder)
        {
            // Data fetch, the Blitzy Treasure reset and spin start share one parallel group, so
            // none of them is ordered after another.
            builder.CreateParallelGroup("SlotStartingFlow")
                .WithNode<GetNewDataNode>()
                .WithNode<BlitzyTreasureResetNode>()
                .WithNode<SpinStartNode>();
        }

        protected override void ConfigureStartedFlow(NodeGroupBuilderWrapper builder)
        {
            // The wild-reels animation apply step comes first and its remove step follows both
            // wild-reels apply nodes, so the animation surrounds the wild-reels changes.
            var flow = builder.CreateSequentialGroup("SlotStartedFlow");
            flow.CreateParallelGroup("SyncPlayerData")
                .WithNode<SyncPlayerNode>()
                .WithNode<CityProgressUpdateNode>();
           
            flow.WithNode<WildReelsAnimationApplyNode>();
            flow.WithNode<SwappingReelsApplyNode>();
            flow.WithNode<SuperStackApplyNode>();
            // WithNode returns the group it was called on, as the chained calls on created groups
            // show. This places the unified progressive update directly after the overlay apply
            // node in the same sequence.
            flow.WithNode<ProgressiveOverlayApplyNode>()
                .WithNode<UnifiedProgressiveUpdateNode>();
            flow.WithNode<MysterySymbolApplyNode>();
            flow.CreateParallelGroup("ApplyWildReels")
                .WithNode<WildReelsV1ApplyNode>()
                .WithNode<WildReelsV2Node>();
            flow.WithNode<WildReelsAnimationRemoveNode>();
            flow.WithNode<BlitzyTreasureApplyNode>();
        }

        protected override void ConfigureStoppingFlow(NodeGroupBuilderWrapper builder)
        {
            var stoppingFlow = builder.CreateSequentialGroup("SlotStoppingFlow");
            // Spin stop and the reel-stop animation form a single parallel step; the nudge only
            // follows that step.
            stoppingFlow.CreateParallelGroup("SpinStopActions")
                .WithNode<SpinStopNode>()
                .WithNode<ReelStopAnimationNode>();
            stoppingFlow.WithNode<NudgeNode>();
        }

        protected override void ConfigureStoppedFlow(NodeGroupBuilderWrapper builder)
        {
            // The stopped flow runs level-up, mystery removal and symbol transfer before any
            // progressive or jackpot step.
            var flow = builder.CreateSequentialGroup("SlotStoppedFlow");
            flow.WithNode<PlayerLevelUpNode>();
            flow.WithNode<MysterySymbolRemoveNode>();
            flow.WithNode<TransferringSymbolsNode>();
            // Inside this nested sequence the overlay is removed before the unified progressive is
            // advanced.
            flow.CreateSequentialGroup("PersonalProgressive")
                .WithNode<ProgressiveOverlayRemoveNode>()
                .WithNode<UnifiedProgressiveAdvanceNode>();
            flow.WithNode<ExpandingWildNode>();
            flow.WithNode<JackpotsV2Node>();
            flow.WithNode<ProgressiveJackpotNode>();

            // The rewards chain and the payline win group run side by side. The flow moves on to
            // the progressive reset only after this parallel step.
            var winPresentationFlow = flow.CreateParallelGroup("SpinWinPresentation");
            // Within the rewards chain, the reward, big-win and Blitzy Treasure steps come before
            // the gifted-spin finish, the delay and the pick option. Bonus spins and the city
            // level-up follow, and the pick game start is last.
            winPresentationFlow.CreateSequentialGroup("RewardsAndLoopFlow")
                .WithNode<SpinRewardsNode>()
                .WithNode<StartBigWinWheelsNode>()
                .WithNode<BigWinPopupNode>()
                .WithNode<BlitzyTreasureRevealNode>()
                .WithNode<BlitzyTreasureCollectionRewardsNode>()
                .WithNode<FinishGiftedSpinsNode>()
                .WithNode<DelayNode>()
                .WithNode<PickOptionNode>()
                .WithNode<StartBonusSpinsNode>()
                .WithNode<CityLevelUpNode>()
                .WithNode<StartPickGameNode>();

            winPresentationFlow.CreateParallelGroup("PaylinesWinFlow")
                .WithNode<RegularPaylineWinNode>()
                .WithNode<BonusPaylineWinNode>();
            // The unified progressive reset sits between win presentation and the payline loops.
            flow.WithNode<UnifiedProgressiveResetNode>();
            
            flow.CreateParallelGroup("PaylinesLoopFlow")
                .WithNode<RegularPaylineLoopNode>()
                .WithNode<BonusPaylineLoopNode>();

            // Super stack, wild reels V1 and swapping reels are removed in this order before
            // FinishPassNode closes the pass.
            flow.CreateSequentialGroup("FinishFlow")
                .WithNode<SuperStackRemoveNode>()
                .WithNode<WildReelsV1RemoveNode>()
                .WithNode<SwappingReelsRemoveNode>()
                .WithNode<FinishPassNode>();
        }
    }
}
