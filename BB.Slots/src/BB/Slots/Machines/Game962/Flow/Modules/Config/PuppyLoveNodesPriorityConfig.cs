/*
 * Sets the order in which flow nodes run for this machine, phase by phase. Each override adds
 * nodes to a named group on the builder. Nodes in a sequential group follow the order they are
 * added. Nodes in a parallel group share one slot in the enclosing sequence. Moving a WithNode
 * call changes when that step runs relative to the others. The starting phase places this
 * machine's wild landing node ahead of the default spin start.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Config;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.SwappingReels.Nodes;
using BB.Slots.Common.Flow.Modules.TransferringSymbols.Nodes;
using BB.Slots.Common.Flow.Modules.WildReels.V1.Nodes;
using BB.Slots.Common.Flow.Modules.WildReels.V2.Nodes;
using BB.Slots.Machines.Game962.Flow.Modules.WildLanding.Nodes;

namespace BB.Slots.Machines.Game962.Flow.Modules.Config
{
    internal class PuppyLoveNodesPriorityConfig : AbstractNodesPriorityConfig
    {
        public PuppyLoveNodesPriorityConfig(IReelsFlowRegistrator registrator) : base(registrator)
        {
        }

        protected override void ConfigureIdleFlow(NodeGroupBuilderWrapper builder)
        {
            builder.CreateSequentialGroup("SlotIdleFlow")
                .WithNode<IdleNode>()
                .WithNode<OutOfCoinsNode>();
        }

        protected override void ConfigureStartingFlow(NodeGroupBuilderWrapper builder)
        {
            var group = builder.CreateSequentialGroup("CustomSlotStartingFlow");

            // Runs before the parallel group below, so the wild landing animation finishes before
            // new data is requested and the regular spin starts.
            group.WithNode<PuppyLoveWildLandingNode>();

            // Fetching new data and starting the spin sit together in one parallel group.
            group.CreateParallelGroup("DefaultSlotStartingFlow")
                .WithNode<GetNewDataNode>()
                .WithNode<Common.Flow.Modules.Spin.Nodes.SpinStartNode>();
        }

        protected override void ConfigureStartedFlow(NodeGroupBuilderWrapper builder)
        {
            var group = builder.CreateSequentialGroup("SlotStartedFlow");

            // Player sync and city progress update sit in one parallel group, which is the first
            // step of the started phase.
            group.CreateParallelGroup("SyncPlayerData")
                .WithNode<SyncPlayerNode>()
                .WithNode<Common.Flow.Modules.CityProgress.Nodes.CityProgressUpdateNode>();

            // These apply steps follow the sync group in the listed order: swapping reels, super
            // stack, progressive overlay, unified progressive update, mystery symbol.
            group.WithNode<SwappingReelsApplyNode>();

            group.WithNode<Common.Flow.Modules.SuperStack.Nodes.SuperStackApplyNode>();

            group.WithNode<Common.Flow.Modules.PersonalProgressive.Overlay.Nodes.ProgressiveOverlayApplyNode>();

            group.WithNode<Common.Flow.Modules.PersonalProgressive.Unified.Nodes.UnifiedProgressiveUpdateNode>();

            group.WithNode<Common.Flow.Modules.MysterySymbol.Nodes.MysterySymbolApplyNode>();

            // The two wild reels variants form the last, parallel step of the started phase.
            group.CreateParallelGroup("ApplyWildReels")
                .WithNode<WildReelsV1ApplyNode>()
                .WithNode<WildReelsV2Node>();
        }

        protected override void ConfigureStoppingFlow(NodeGroupBuilderWrapper builder)
        {
            var group = builder.CreateSequentialGroup("SlotStoppingFlow");

            // Stopping the spin and the reel stop animation sit in one parallel group. The nudge
            // step runs only after that group.
            group.CreateParallelGroup("SpinStopActions")
                .WithNode<Common.Flow.Modules.Spin.Nodes.SpinStopNode>()
                .WithNode<Common.Flow.Modules.ReelStopActions.Nodes.ReelStopAnimationNode>();

            group.WithNode<Common.Flow.Modules.Nudge.Nodes.NudgeNode>();
        }

        protected override void ConfigureStoppedFlow(NodeGroupBuilderWrapper builder)
        {
            var group = builder.CreateSequentialGroup("SlotStoppedFlow");

            // Level-up comes first in the stopped phase, ahead of the symbol cleanup and the win
            // steps.
            group.WithNode<Common.Flow.Modules.Common.Nodes.PlayerLevelUpNode>();

            group.WithNode<Common.Flow.Modules.MysterySymbol.Nodes.MysterySymbolRemoveNode>();

            group.WithNode<TransferringSymbolsNode>();

            // The progressive overlay is removed before the unified progressive advances, because
            // this group is sequential.
            group.CreateSequentialGroup("PersonalProgressive")
                .WithNode<Common.Flow.Modules.PersonalProgressive.Overlay.Nodes.ProgressiveOverlayRemoveNode>()
                .WithNode<Common.Flow.Modules.PersonalProgressive.Unified.Nodes.UnifiedProgressiveAdvanceNode>();

            group.WithNode<Common.Flow.Modules.ExpandingWild.Nodes.ExpandingWildNode>();

            group.WithNode<Common.Flow.Modules.JackpotsV2.Nodes.JackpotsV2Node>();

            group.WithNode<Common.Flow.Modules.Spin.Nodes.NoBigWinCollectionRewardsNode>();

            group.WithNode<Common.Flow.Modules.ProgressiveJackpot.Nodes.ProgressiveJackpotNode>();

            {
                // This parallel group joins the rewards chain with the payline win display.
                var winPresentation = group.CreateParallelGroup("SpinWinPresentation");

                // The steps run in this exact order: rewards, then big-win wheel and popup, then
                // gifted and bonus spins, then the pick-game start last.
                winPresentation.CreateSequentialGroup("RewardsAndLoopFlow")
                    .WithNode<Common.Flow.Modules.Spin.Nodes.SpinRewardsNode>()
                    .WithNode<Common.Flow.Modules.BigWinWheels.Nodes.StartBigWinWheelsNode>()
                    .WithNode<Common.Flow.Modules.BigWinPopup.Nodes.BigWinPopupNode>()
                    .WithNode<Common.Flow.Modules.Spin.Nodes.BigWinCollectionRewardsNode>()
                    .WithNode<Common.Flow.Modules.GiftedSpin.Nodes.FinishGiftedSpinsNode>()
                    .WithNode<Common.Flow.Modules.Paylines.Delay.Nodes.DelayNode>()
                    .WithNode<Common.Flow.Modules.PickOption.Nodes.PickOptionNode>()
                    .WithNode<Common.Flow.Modules.BonusSpin.Nodes.StartBonusSpinsNode>()
                    .WithNode<Common.Flow.Modules.CityProgress.Nodes.CityLevelUpNode>()
                    .WithNode<Common.Flow.Modules.PickGame.Nodes.StartPickGameNode>();

                winPresentation.CreateParallelGroup("PaylinesWinFlow")
                    .WithNode<Common.Flow.Modules.Paylines.Regular.Nodes.RegularPaylineWinNode>()
                    .WithNode<Common.Flow.Modules.Paylines.Bonus.Nodes.BonusPaylineWinNode>();
            }

            // The unified progressive reset runs only after the whole win presentation group.
            group.WithNode<Common.Flow.Modules.PersonalProgressive.Unified.Nodes.UnifiedProgressiveResetNode>();

            // Payline loops come after the reset, with regular and bonus lines in one parallel
            // group.
            group.CreateParallelGroup("PaylinesLoopFlow")
                .WithNode<Common.Flow.Modules.Paylines.Regular.Nodes.RegularPaylineLoopNode>()
                .WithNode<Common.Flow.Modules.Paylines.Bonus.Nodes.BonusPaylineLoopNode>();

            // Teardown runs in order: super stack, wild reels V1, swapping reels, then the final
            // pass node.
            group.CreateSequentialGroup("FinishFlow")
                .WithNode<Common.Flow.Modules.SuperStack.Nodes.SuperStackRemoveNode>()
                .WithNode<WildReelsV1RemoveNode>()
                .WithNode<SwappingReelsRemoveNode>()
                .WithNode<FinishPassNode>();
        }
    }
}
