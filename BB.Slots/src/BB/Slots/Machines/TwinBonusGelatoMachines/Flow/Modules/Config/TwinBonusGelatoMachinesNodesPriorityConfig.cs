/*
 * Node-order configuration for twin-bonus gelato machines, describing the flow graph for the idle,
 * starting, started, stopping and stopped phases. Sequential groups run their nodes in the order
 * of the WithNode calls, parallel groups run theirs together, and groups can nest. The brace
 * blocks are plain C# scopes that only keep a group's nodes together visually. A WithNode call
 * placed after a block on the outer group therefore lands after that nested group. The stopped
 * flow adds GelatoPayingScatterNode to payline win presentation.
 */
#nullable enable

using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Config;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Nodes;
using BB.Slots.Common.Flow.Modules.Spin.Nodes;
using BB.Slots.Common.Flow.Modules.CityProgress.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Nodes;
using BB.Slots.Common.Flow.Modules.GiftedSpin.Nodes;
using BB.Slots.Common.Flow.Modules.Nudge.Nodes;
using BB.Slots.Common.Flow.Modules.PickOption.Nodes;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Nodes;
using BB.Slots.Common.Flow.Modules.ReelStopActions.Nodes;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Nodes;
using BB.Slots.Common.Flow.Modules.BonusSpin.Nodes;
using BB.Slots.Common.Flow.Modules.MysterySymbol.Nodes;
using BB.Slots.Common.Flow.Modules.PickGame.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Delay.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Regular.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Bonus.Nodes;
using BB.Slots.Common.Flow.Modules.SuperStack.Nodes;
using BB.Slots.Common.Flow.Modules.SwappingReels.Nodes;
using BB.Slots.Common.Flow.Modules.WildReels.V1.Nodes;
using BB.Slots.Common.Flow.Modules.WildReels.V2.Nodes;
using BB.Slots.Machines.TwinBonusGelatoMachines.Flow.Modules.GelatoPayingScatter.Nodes;

namespace BB.Slots.Machines.TwinBonusGelatoMachines.Flow.Modules.Config;

internal sealed class TwinBonusGelatoMachinesNodesPriorityConfig : AbstractNodesPriorityConfig
{
    public TwinBonusGelatoMachinesNodesPriorityConfig(IReelsFlowRegistrator registrator) 
        : base(registrator)
    {
    }
    
    protected override void ConfigureIdleFlow(NodeGroupBuilderWrapper builder)
    {
        // IdleNode runs before OutOfCoinsNode.
        builder
            .CreateSequentialGroup("SlotIdleFlow")
            .WithNode<IdleNode>()
            .WithNode<OutOfCoinsNode>();
    }
        
    protected override void ConfigureStartingFlow(NodeGroupBuilderWrapper builder)
    {
        // New data is fetched while the spin start runs, so the request and the spin start
        // overlap.
        builder
            .CreateParallelGroup("SlotStartingFlow")
            .WithNode<GetNewDataNode>()
            .WithNode<SpinStartNode>();
    }
    
    protected override void ConfigureStartedFlow(NodeGroupBuilderWrapper builder)
    {
        var startedGroup = builder
            .CreateSequentialGroup("SlotStartedFlow");
        {
            // Player sync and city progress update run side by side before any reel feature is
            // applied.
            var syncGroup = startedGroup
                .CreateParallelGroup("SyncPlayerData");
            {
                syncGroup.WithNode<SyncPlayerNode>();
                syncGroup.WithNode<CityProgressUpdateNode>();
            }
            // Reel features are applied one after another in this order, only after the sync group
            // finishes.
            startedGroup.WithNode<SwappingReelsApplyNode>();
            startedGroup.WithNode<SuperStackApplyNode>();
            startedGroup.WithNode<UnifiedProgressiveUpdateNode>();
            startedGroup.WithNode<MysterySymbolApplyNode>();
            
            // Both wild reel versions sit in one parallel group as the last step of the started
            // flow.
            var wildGroup = startedGroup
                .CreateParallelGroup("ApplyWildReels");
            {
                wildGroup.WithNode<WildReelsV1ApplyNode>();
                wildGroup.WithNode<WildReelsV2Node>();
            }
        }
    }
    
    protected override void ConfigureStoppingFlow(NodeGroupBuilderWrapper builder)
    {
        var stoppingGroup = builder
            .CreateSequentialGroup("SlotStoppingFlow");
        {
            // Spin stop and reel stop animation run together; the nudge follows only once both
            // finish.
            var stopActionsGroup = stoppingGroup
                .CreateParallelGroup("SpinStopActions");
            {
                stopActionsGroup.WithNode<SpinStopNode>();
                stopActionsGroup.WithNode<ReelStopAnimationNode>();
            }
            stoppingGroup.WithNode<NudgeNode>();
        }
    }
    
    protected override void ConfigureStoppedFlow(NodeGroupBuilderWrapper builder)
    {
        var stoppedGroup = builder
            .CreateSequentialGroup("SlotStoppedFlow");
        {
            // These run in order before any win presentation starts.
            stoppedGroup.WithNode<PlayerLevelUpNode>();
            stoppedGroup.WithNode<MysterySymbolRemoveNode>();
            stoppedGroup.WithNode<UnifiedProgressiveAdvanceNode>();
            stoppedGroup.WithNode<NoBigWinCollectionRewardsNode>();
            stoppedGroup.WithNode<ProgressiveJackpotNode>();
            
            // Rewards and payline wins are presented at the same time as two branches.
            var spinWinPresentationGroup = stoppedGroup
                .CreateParallelGroup("SpinWinPresentation");
            {
                // Reward steps run strictly in order. For example, the big win popup comes only
                // after the big win wheels step, and bonus spins start only after the pick option
                // step.
                var rewardsAndLoopGroup = spinWinPresentationGroup
                    .CreateSequentialGroup("RewardsAndLoopFlow");
                {
                    rewardsAndLoopGroup.WithNode<SpinRewardsNode>();
                    rewardsAndLoopGroup.WithNode<StartBigWinWheelsNode>();
                    rewardsAndLoopGroup.WithNode<BigWinPopupNode>();
                    rewardsAndLoopGroup.WithNode<BigWinCollectionRewardsNode>();
                    rewardsAndLoopGroup.WithNode<FinishGiftedSpinsNode>();
                    rewardsAndLoopGroup.WithNode<DelayNode>();
                    rewardsAndLoopGroup.WithNode<PickOptionNode>();
                    rewardsAndLoopGroup.WithNode<StartBonusSpinsNode>();
                    rewardsAndLoopGroup.WithNode<CityLevelUpNode>();
                    rewardsAndLoopGroup.WithNode<StartPickGameNode>();
                }
                
                var paylinesLoopFlow = spinWinPresentationGroup
                    .CreateParallelGroup("PaylinesWinFlow");
                {
                    paylinesLoopFlow.WithNode<RegularPaylineWinNode>();
                    paylinesLoopFlow.WithNode<BonusPaylineWinNode>();
                    // The gelato paying scatter win is presented alongside regular and bonus
                    // payline wins; the node is registered by GelatoPayingScatterModuleComponent.
                    paylinesLoopFlow.WithNode<GelatoPayingScatterNode>();
                }
            }
            // The reset runs only after both presentation branches have finished.
            stoppedGroup.WithNode<UnifiedProgressiveResetNode>();
            
            // Payline loop nodes follow the one-time win presentation.
            var paylinesLoopGroup = stoppedGroup
                .CreateParallelGroup("PaylinesLoopFlow");
            {
                paylinesLoopGroup.WithNode<RegularPaylineLoopNode>();
                paylinesLoopGroup.WithNode<BonusPaylineLoopNode>();
            }
            
            // Cleanup removes super stack, version-one wild reels and swapping reels in that
            // order, and FinishPassNode is the last step of the stopped flow.
            var finishGroup = stoppedGroup
                .CreateSequentialGroup("FinishFlow");
            {
                finishGroup.WithNode<SuperStackRemoveNode>();
                finishGroup.WithNode<WildReelsV1RemoveNode>();
                finishGroup.WithNode<SwappingReelsRemoveNode>();
                finishGroup.WithNode<FinishPassNode>();
            }
        }
    }
}
