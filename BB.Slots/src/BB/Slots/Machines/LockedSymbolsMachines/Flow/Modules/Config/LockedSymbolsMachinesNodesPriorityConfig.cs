/*
 * Sets the node layout for the locked symbols machines across the idle, starting, started,
 * stopping and stopped phases, using nested sequential and parallel groups like the legacy
 * progressive config. It adds three locked symbol nodes at fixed points. Recovery comes before
 * idle, a before-stop step comes ahead of the reel stop actions, and a before-payline step comes
 * after expanding wilds and before the rewards and payline wins. Personal progressive is handled
 * by unified update, advance and reset nodes spread over the started and stopped phases.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Config;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.CityProgress.Nodes;
using BB.Slots.Common.Flow.Modules.ExpandingWild.Nodes;
using BB.Slots.Common.Flow.Modules.GiftedSpin.Nodes;
using BB.Slots.Common.Flow.Modules.MysterySymbol.Nodes;
using BB.Slots.Common.Flow.Modules.Nudge.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Nodes;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Nodes;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Nodes;
using BB.Slots.Common.Flow.Modules.BonusSpin.Nodes;
using BB.Slots.Common.Flow.Modules.PickGame.Nodes;
using BB.Slots.Common.Flow.Modules.Spin.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Bonus.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Delay.Nodes;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Regular.Nodes;
using BB.Slots.Common.Flow.Modules.PickOption.Nodes;
using BB.Slots.Common.Flow.Modules.ReelStopActions.Nodes;
using BB.Slots.Common.Flow.Modules.SuperStack.Nodes;
using BB.Slots.Common.Flow.Modules.SwappingReels.Nodes;
using BB.Slots.Common.Flow.Modules.WildReels.V1.Nodes;
using BB.Slots.Common.Flow.Modules.WildReels.V2.Nodes;
using BB.Slots.Machines.LockedSymbolsMachines.Flow.Modules.LockedSymbols.Nodes;

namespace BB.Slots.Machines.LockedSymbolsMachines.Flow.Modules.Config;

/// <summary>
/// Only the phase methods are customised; the registrator goes to the base class unchanged.
/// </summary>
internal sealed class LockedSymbolsMachinesNodesPriorityConfig : AbstractNodesPriorityConfig
{
    public LockedSymbolsMachinesNodesPriorityConfig(IReelsFlowRegistrator registrator) : base(registrator)
    {
    }

    /// <summary>
    /// Trigger by 'apparatus activation'
    /// </summary>
    protected override void ConfigureIdleFlow(NodeGroupBuilderWrapper builder)
    {
        // Locked symbol recovery is placed before the idle and out-of-coins nodes.
        builder.CreateSequentialGroup("SlotIdleFlow")
               .WithNode<LockedSymbolsRecoveryNode>()
               .WithNode<IdleNode>()
               .WithNode<OutOfCoinsNode>();
    }

    /// <summary>
    /// Trigger by 'Begin spin'
    /// </summary>
    protected override void ConfigureStartingFlow(NodeGroupBuilderWrapper builder)
    {
        // Same parallel start as the legacy config: the new data fetch and the spin start side by
        // side.
        builder.CreateParallelGroup("SlotStartingFlow")
               .WithNode<GetNewDataNode>()
               .WithNode<SpinStartNode>();
    }

    /// <summary>
    /// Trigger by 'Process spin results'
    /// </summary>
    protected override void ConfigureStartedFlow(NodeGroupBuilderWrapper builder)
    {
        var sequential = builder.CreateSequentialGroup("SlotStartedFlow");

        // Player sync and city progress sit together in one parallel group before the reel
        // modifiers.
        sequential.CreateParallelGroup("SyncPlayerData")
                  .WithNode<SyncPlayerNode>()
                  .WithNode<CityProgressUpdateNode>();

        sequential.WithNode<SwappingReelsApplyNode>();
        sequential.WithNode<SuperStackApplyNode>();
        // A single unified progressive update takes the place of the parallel V1 and V2 apply
        // group, between super stacks and mystery symbols.
        sequential.WithNode<UnifiedProgressiveUpdateNode>();
        sequential.WithNode<MysterySymbolApplyNode>();

        sequential.CreateParallelGroup("ApplyWildReels")
                  .WithNode<WildReelsV1ApplyNode>()
                  .WithNode<WildReelsV2Node>();
    }

    /// <summary>
    /// Trigger by 'Stop reels'
    /// </summary>
    protected override void ConfigureStoppingFlow(NodeGroupBuilderWrapper builder)
    {
        var sequential = builder.CreateSequentialGroup("SlotStoppingFlow");
        
        // The before-stop locked symbols step is placed ahead of spin stop and reel stop
        // animation, and nudge follows them.
        sequential.WithNode<LockedSymbolsBeforeStopNode>(); 

        sequential.CreateParallelGroup("SpinStopActions")
                  .WithNode<SpinStopNode>()
                  .WithNode<ReelStopAnimationNode>();

        sequential.WithNode<NudgeNode>();
    }

    /// <summary>
    /// Trigger by game 'Stop reels'
    /// </summary>
    protected override void ConfigureStoppedFlow(NodeGroupBuilderWrapper builder)
    {
        var sequential = builder.CreateSequentialGroup("SlotStoppedFlow");

        sequential.WithNode<PlayerLevelUpNode>(); //Should be first. Because it flushes pending notification cache. 

        sequential.WithNode<MysterySymbolRemoveNode>();
        // Unified progressive advance follows mystery symbol removal and comes before expanding
        // wilds.
        sequential.WithNode<UnifiedProgressiveAdvanceNode>();
        sequential.WithNode<ExpandingWildNode>();
        
        // Locked symbols before-payline sits after expanding wilds and before the collection
        // rewards, jackpot and win presentation steps.
        sequential.WithNode<LockedSymbolsBeforePaylineNode>();

        sequential.WithNode<NoBigWinCollectionRewardsNode>();
        sequential.WithNode<ProgressiveJackpotNode>();

        // The rewards chain and payline wins are two parallel branches, with the same node order
        // as the legacy config.
        var spinWinPresentation = sequential.CreateParallelGroup("SpinWinPresentation");

        spinWinPresentation.CreateSequentialGroup("RewardsAndLoopFlow")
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

        spinWinPresentation.CreateParallelGroup("PaylinesWinFlow")
                           .WithNode<RegularPaylineWinNode>()
                           .WithNode<BonusPaylineWinNode>();

        // Unified progressive reset follows the win presentation and comes before the payline
        // loops, at the point where the legacy config updates the V2 level.
        sequential.WithNode<UnifiedProgressiveResetNode>();

        // Regular and bonus payline loops sit side by side.
        sequential.CreateParallelGroup("PaylinesLoopFlow")
                  .WithNode<RegularPaylineLoopNode>()
                  .WithNode<BonusPaylineLoopNode>();

        // Removes super stacks, V1 wild reels and swapping reels, then finishes the pass.
        sequential.CreateSequentialGroup("FinishFlow")
                  .WithNode<SuperStackRemoveNode>()
                  .WithNode<WildReelsV1RemoveNode>()
                  .WithNode<SwappingReelsRemoveNode>()
                  .WithNode<FinishPassNode>();
    }
}
