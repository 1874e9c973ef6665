/*
 * Registers the core nodes of the reel flow: seven slot milestones, then idle, new-data, player
 * sync and player level-up nodes, then the out-of-coins and finish-pass nodes as final nodes. It
 * adds no flow processors.
 */
namespace BB.Slots.Common.Flow.Modules.Common.Components
{
    using BB.Slots.Common.Flow.Graph;
    using BB.Slots.Common.Flow.Modules.Common.Nodes;
    using BB.Slots.Common.Flow.Modules.Common.Nodes.Milestones;
    using BB.Slots.Common.Flow.Modules.Common.Processors;

    internal class BaseLogicModuleComponent : ModuleComponentBase
    {
        public BaseLogicModuleComponent(
            IReelsFlowRegistrator flowRegistrator, 
            IFlowProcessorsRegistrator processorsRegistrator) : base(flowRegistrator, processorsRegistrator)
        {
        }

        protected override void RegisterFlow()
        {
            // Milestones are added before the other nodes of this component.
            RegisterMilestones();

            RegisterNode<IdleNode, IdleResult>(IdleNode.TaskSource);
            RegisterNode<GetNewDataNode, NewDataResult>(GetNewDataNode.TaskSource);
            RegisterNode<SyncPlayerNode, EmptyNodeResult>(SyncPlayerNode.TaskSource);
            RegisterNode<PlayerLevelUpNode, EmptyNodeResult>(PlayerLevelUpNode.TaskSource);

            // These two go through AddFinalNode, unlike the nodes above.
            RegisterFinalNode<OutOfCoinsNode, EmptyNodeResult>(OutOfCoinsNode.TaskSource);
            RegisterFinalNode<FinishPassNode, EmptyNodeResult>(FinishPassNode.TaskSource);
        }

        /// <summary>
        /// Each milestone uses the generic task source from MilestoneNodeBase, typed by that
        /// milestone.
        /// </summary>
        private void RegisterMilestones()
        {
            RegisterNode<SlotEnterMilestone, EmptyNodeResult>(MilestoneNodeBase.GetTaskSource<SlotEnterMilestone>());
            RegisterNode<SlotIdleMilestone, EmptyNodeResult>(MilestoneNodeBase.GetTaskSource<SlotIdleMilestone>());
            RegisterNode<SlotStartingMilestone, EmptyNodeResult>(MilestoneNodeBase.GetTaskSource<SlotStartingMilestone>());
            RegisterNode<SlotStartedMilestone, EmptyNodeResult>(MilestoneNodeBase.GetTaskSource<SlotStartedMilestone>());
            RegisterNode<SlotStoppingMilestone, EmptyNodeResult>(MilestoneNodeBase.GetTaskSource<SlotStoppingMilestone>());
            RegisterNode<SlotStoppedMilestone, EmptyNodeResult>(MilestoneNodeBase.GetTaskSource<SlotStoppedMilestone>());
            RegisterNode<SlotDoneMilestone, EmptyNodeResult>(MilestoneNodeBase.GetTaskSource<SlotDoneMilestone>());
        }

        /// <summary>
        /// Left empty because the base class declares this hook abstract; this module has no
        /// processors.
        /// </summary>
        protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
        {

        }
    }
}
