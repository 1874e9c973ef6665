/*
 * Sets the order in which flow nodes run for machines with the wild reels animation, across the
 * idle, starting, started, stopping and stopped phases. Sequential groups run their nodes in the
 * listed order, parallel groups run theirs side by side, and groups can nest inside one another. A
 * node's position in these builders is therefore its place in the spin. In the started phase, the
 * wild reels animation nodes bracket the wild reel application, with the cover before it and the
 * reveal after it.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Config;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.SwappingReels.Nodes;
using BB.Slots.Common.Flow.Modules.SuperStack.Nodes;
using BB.Slots.Common.Flow.Modules.CityProgress.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V1.Nodes;
using BB.Slots.Common.Flow.Modules.Spin.Nodes;
using BB.Slots.Common.Flow.Modules.Nudge.Nodes;
using BB.Slots.Common.Flow.Modules.ReelStopActions.Nodes;
using BB.Slots.Common.Flow.Modules.MysterySymbol.Nodes;
using BB.Slots.Common.Flow.Modules.WildReels.V1.Nodes;
using BB.Slots.Common.Flow.Modules.WildReels.V2.Nodes;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Nodes;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Nodes;
using BB.Slots.Common.Flow.Modules.GiftedSpin.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Regular.Nodes;
using BB.Slots.Common.Flow.Modules.PickOption.Nodes;
using BB.Slots.Common.Flow.Modules.BonusSpin.Nodes;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Bonus.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Delay.Nodes;
using BB.Slots.Common.Flow.Modules.PickGame.Nodes;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Nodes;

namespace BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.Config
{
    #pragma warning disable CS1591
    internal sealed class WildReelsAnimationNodesPriorityConfig : AbstractNodesPriorityConfig
    {
        public WildReelsAnimationNodesPriorityConfig(IReelsFlowRegistrator registrator)
            : base(registrator)
        {
        }

        protected override void ConfigureIdleFlow(NodeGroupBuilderWrapper builder)
        {
            // While idle, the idle node runs before the out-of-coins check.
            builder.CreateSequentialGroup("SlotIdleFlow")
                .WithNode<IdleNode>()
                .WithNode<OutOfCoinsNode>();
        }

        protected override void ConfigureStartingFlow(NodeGroupBuilderWrapper builder)
        {
            // Fetching new spin data and starting the reel spin run together. Later nodes bound to
            // GetNewDataNode's result depend on this fetch.
            builder.CreateParallelGroup("SlotStartingFlow")
                .WithNode<GetNewDataNode>()
                .WithNode<SpinStartNode>();
        }

        protected override void ConfigureStartedFlow(NodeGroupBuilderWrapper builder)
        {
            var started = builder.CreateSequentialGroup("SlotStartedFlow");

            // Player sync and the city progress update form one parallel step, which finishes
            // before any reel modification is applied.
            started.CreateParallelGroup("SyncPlayerData")
                .WithNode<SyncPlayerNode>()
                .WithNode<CityProgressUpdateNode>();

            started.WithNode<SwappingReelsApplyNode>();
            started.WithNode<SuperStackApplyNode>();

            started.CreateParallelGroup("ApplyPersonalProgress")
                .WithNode<PersonalProgressiveV1ApplyNode>()
                .WithNode<PersonalProgressiveV2ApplyNode>();

            started.WithNode<MysterySymbolApplyNode>();
            // WildReelsAnimationApplyNode runs before the ApplyWildReels group and
            // WildReelsAnimationRemoveNode runs right after it. The attached cover view therefore
            // stays in the scene through wild reel application and is revealed and detached only
            // afterwards. Moving either node breaks that bracket.
            started.WithNode<WildReelsAnimationApplyNode>();

            started.CreateParallelGroup("ApplyWildReels")
                .WithNode<WildReelsV1ApplyNode>()
                .WithNode<WildReelsV2Node>();

            started.WithNode<WildReelsAnimationRemoveNode>();
        }

        protected override void ConfigureStoppingFlow(NodeGroupBuilderWrapper builder)
        {
            var stopping = builder.CreateSequentialGroup("SlotStoppingFlow");

            // Spin stop and the reel stop animation run together, and the nudge waits for both to
            // finish.
            stopping.CreateParallelGroup("SpinStopActions")
                .WithNode<SpinStopNode>()
                .WithNode<ReelStopAnimationNode>();

            stopping.WithNode<NudgeNode>();
        }

        protected override void ConfigureStoppedFlow(NodeGroupBuilderWrapper builder)
        {
            var stopped = builder.CreateSequentialGroup("SlotStoppedFlow");

            stopped.WithNode<PlayerLevelUpNode>();
            stopped.WithNode<MysterySymbolRemoveNode>();

            stopped.CreateParallelGroup("RemovePersonalProgress")
                .WithNode<PersonalProgressiveV1RemoveNode>()
                .WithNode<PersonalProgressiveV2RemoveNode>();

            stopped.WithNode<NoBigWinCollectionRewardsNode>();
            stopped.WithNode<ProgressiveJackpotNode>();

            // The rewards chain and the payline win display run in parallel. Payline wins
            // therefore show while rewards, big wins, gifted spins, bonus spins, city level-up and
            // the pick game are handled one after another.
            var rewardsLoopFlow = stopped.CreateParallelGroup("SpinWinPresentation");

            // Rewards, BigWins, GiftedSpins, Loop and Ending.
            rewardsLoopFlow.CreateSequentialGroup("RewardsAndLoopFlow")
                .WithNode<SpinRewardsNode>()
                .WithNode<StartBigWinWheelsNode>()
                .WithNode<BigWinPopupNode>()
                .WithNode<BigWinCollectionRewardsNode>()
                .WithNode<FinishGiftedSpinsNode>()
                .WithNode<DelayNode>()
                .WithNode<PickOptionNode>()
                .WithNode<StartBonusSpinsNode>()
                .WithNode<CityLevelUpNode>()
                .WithNode<StartPickGameNode>();

            rewardsLoopFlow.CreateParallelGroup("PaylinesWinFlow")
                .WithNode<RegularPaylineWinNode>()
                .WithNode<BonusPaylineWinNode>();

            // This node sits after SpinWinPresentation, so the personal progressive level update
            // waits for the whole presentation group to finish.
            stopped.WithNode<PersonalProgressivV2LevelUpdateNode>();

            // The regular and bonus payline loops start only after the level update and run side
            // by side.
            stopped.CreateParallelGroup("PaylinesLoopFlow")
                .WithNode<RegularPaylineLoopNode>()
                .WithNode<BonusPaylineLoopNode>();

            // Super stack, V1 wild reels and swapping reels are removed in this order, and
            // FinishPassNode runs last to close the pass.
            stopped.CreateSequentialGroup("FinishFlow")
                .WithNode<SuperStackRemoveNode>()
                .WithNode<WildReelsV1RemoveNode>()
                .WithNode<SwappingReelsRemoveNode>()
                .WithNode<FinishPassNode>();
        }
    }
    #pragma warning restore CS1591
}
