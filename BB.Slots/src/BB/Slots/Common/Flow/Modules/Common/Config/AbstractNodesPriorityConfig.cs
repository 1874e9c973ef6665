/*
 * Builds the slot's whole flow graph as a chain of five milestone phases: idle, starting, started,
 * stopping and stopped. Each phase opens with its milestone node, and a subclass hook then fills
 * it. The built tree is finally registered with the slot-enter milestone as its parent.
 */
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.Common.Nodes.Milestones;

namespace BB.Slots.Common.Flow.Modules.Common.Config
{
    internal abstract class AbstractNodesPriorityConfig : INodesPriorityConfig
    {
        private readonly IReelsFlowRegistrator _registrator;

        protected AbstractNodesPriorityConfig(IReelsFlowRegistrator registrator)
        {
            _registrator = registrator;
        }

        public void ConfigureNodes()
        {
            var builder = NodeGroupBuilderWrapper.CreateRoot(_registrator);

            // Each phase group is a child of this sequential group, so the phases are chained in
            // the order they are created below.
            var rootFlow = builder.CreateSequentialGroup("Milestones");

            var idleFlow = rootFlow.CreateSequentialGroup("RootIdleFlow");
            idleFlow.WithNode<SlotIdleMilestone>();
            // The hook runs after the milestone is added, so every node a subclass adds here comes
            // after SlotIdleMilestone. The same holds for each phase below.
            ConfigureIdleFlow(idleFlow);

            var startingFlow = rootFlow.CreateSequentialGroup("RootStartingFlow");
            startingFlow.WithNode<SlotStartingMilestone>();
            ConfigureStartingFlow(startingFlow);
            
            var startedFlow = rootFlow.CreateSequentialGroup("RootStartedFlow");
            startedFlow.WithNode<SlotStartedMilestone>();
            ConfigureStartedFlow(startedFlow);
            
            var stoppingFlow = rootFlow.CreateSequentialGroup("RootStoppingFlow");
            stoppingFlow.WithNode<SlotStoppingMilestone>();
            ConfigureStoppingFlow(stoppingFlow);
            
            var stoppedFlow = rootFlow.CreateSequentialGroup("RootStoppedFlow");
            stoppedFlow.WithNode<SlotStoppedMilestone>();
            ConfigureStoppedFlow(stoppedFlow);
            // Added after the hook, so SlotDoneMilestone closes the stopped phase after every
            // subclass node.
            stoppedFlow.WithNode<SlotDoneMilestone>();

            var root = builder.Build();

            // The enter milestone is handed to the built tree as the parent of its first group,
            // which puts it ahead of the idle phase.
            root.Register(new SingleNodeGroup(_registrator.GetNode<SlotEnterMilestone, EmptyNodeResult>()));
        }

        protected abstract void ConfigureIdleFlow(NodeGroupBuilderWrapper builder);
        protected abstract void ConfigureStartingFlow(NodeGroupBuilderWrapper builder);
        protected abstract void ConfigureStartedFlow(NodeGroupBuilderWrapper builder);
        protected abstract void ConfigureStoppingFlow(NodeGroupBuilderWrapper builder);
        protected abstract void ConfigureStoppedFlow(NodeGroupBuilderWrapper builder);
    }
}
