/*
 * Sets the node layout for the legacy progressive machines across five spin phases: idle,
 * starting, started, stopping and stopped. Each override gets a builder and nests named sequential
 * and parallel groups of node types. The order of WithNode and group calls inside a sequential
 * group is the order its children are listed in. The layout matches the locked symbols machines'
 * config except in two ways: personal progressive uses paired V1 and V2 apply and remove nodes
 * instead of the unified progressive nodes, and there are no locked symbol nodes.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Config;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.CityProgress.Nodes;
using BB.Slots.Common.Flow.Modules.ExpandingWild.Nodes;
using BB.Slots.Common.Flow.Modules.GiftedSpin.Nodes;
using BB.Slots.Common.Flow.Modules.MysterySymbol.Nodes;
using BB.Slots.Common.Flow.Modules.Nudge.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V1.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Nodes;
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

namespace BB.Slots.Machines.LegacyProgressiveMachines.Flow.Modules.Config;

/// <summary>
/// Only the five Configure overrides are customised here; the registrator is handed to the base
/// class unchanged.
/// </summary>
internal sealed class LegacyProgressiveNodesPriorityConfig : AbstractNodesPriorityConfig
{
    public LegacyProgressiveNodesPriorityConfig(IReelsFlowRegistrator registrator) : base(registrator)
    {
    }

    /// <summary>
    /// Trigger by 'apparatus activation'
    /// </summary>
    protected override void ConfigureIdleFlow(NodeGroupBuilderWrapper builder)
    {
        // Idle checks are listed one after another, with the out-of-coins check after the idle
        // node.
        builder.CreateSequentialGroup("SlotIdleFlow")
               .WithNode<IdleNode>()
               .WithNode<OutOfCoinsNode>();
    }

    /// <summary>
    /// Trigger by 'Begin spin'
    /// </summary>
    protected override void ConfigureStartingFlow(NodeGroupBuilderWrapper builder)
    {
        // Fetching new spin data and starting the spin sit together in one parallel group, so
        // neither is placed after the other.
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

        // Player sync and city progress update share a parallel group that comes first, before any
        // reel modifier is applied.
        sequential.CreateParallelGroup("SyncPlayerData")
                  .WithNode<SyncPlayerNode>()
                  .WithNode<CityProgressUpdateNode>();

        // Reel modifiers are applied in a fixed order: swapping reels, then super stacks, then
        // personal progressive, mystery symbols and wild reels.
        sequential.WithNode<SwappingReelsApplyNode>();
        sequential.WithNode<SuperStackApplyNode>();

        // Both personal progressive versions are applied in one parallel group; the registrations
        // provider registers both the V1 and V2 modules for these machines.
        sequential.CreateParallelGroup("ApplyPersonalProgress")
                  .WithNode<PersonalProgressiveV1ApplyNode>()
                  .WithNode<PersonalProgressiveV2ApplyNode>();

        sequential.WithNode<MysterySymbolApplyNode>();

        // Wild reels V1 and V2 come last in the started phase, in one parallel group.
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

        // Spin stop and reel stop animation form one parallel step, and the nudge node follows it.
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

        // Applied features are removed right after the level-up node: mystery symbols first, then
        // both personal progressive versions in parallel.
        sequential.WithNode<MysterySymbolRemoveNode>();

        sequential.CreateParallelGroup("RemovePersonalProgress")
                  .WithNode<PersonalProgressiveV1RemoveNode>()
                  .WithNode<PersonalProgressiveV2RemoveNode>();

        // Expanding wilds, the no-big-win collection rewards and the progressive jackpot are
        // placed one by one before any win presentation.
        sequential.WithNode<ExpandingWildNode>();

        sequential.WithNode<NoBigWinCollectionRewardsNode>();
        sequential.WithNode<ProgressiveJackpotNode>();

        // This parallel group holds two branches: the rewards chain and the payline win group.
        var spinWinPresentation = sequential.CreateParallelGroup("SpinWinPresentation");

        // Inside the rewards chain the order is fixed: rewards, big win wheels and popup,
        // collection rewards, gifted spin finish, delay, pick option, bonus spins start, city
        // level-up and pick game start.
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

        // The V2 level update is placed after the whole win presentation group.
        sequential.WithNode<PersonalProgressivV2LevelUpdateNode>();

        // Payline loops for regular and bonus lines sit in one parallel group after the win
        // presentation.
        sequential.CreateParallelGroup("PaylinesLoopFlow")
                  .WithNode<RegularPaylineLoopNode>()
                  .WithNode<BonusPaylineLoopNode>();

        // The finish group removes super stacks, V1 wild reels and swapping reels, then ends the
        // pass with the finish node.
        sequential.CreateSequentialGroup("FinishFlow")
                  .WithNode<SuperStackRemoveNode>()
                  .WithNode<WildReelsV1RemoveNode>()
                  .WithNode<SwappingReelsRemoveNode>()
                  .WithNode<FinishPassNode>();
    }
}
