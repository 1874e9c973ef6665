/*
 * Attaches a DynamicNodeUpdateComponent, owned by the scene, to each node directly under every
 * "dynamic_node_container", all sharing one event producer.
 */
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views.Wrappers
{
    internal class DynamicNodeWrapper : ISlotSceneNodesWrapper
    {
        private readonly ISlotDynamicNodeEventProducer _slotDynamicNodeEventProducer;

        public DynamicNodeWrapper(ISlotDynamicNodeEventProducer slotDynamicNodeEventProducer)
        {
            _slotDynamicNodeEventProducer = slotDynamicNodeEventProducer;
        }

        public void Wrap(ContainerNode scene)
        {
            var containers = scene.FindAllById<ContainerNode>("dynamic_node_container");
            foreach (var container in containers)
            {
                // Only direct children are wrapped; deeper descendants get no component of their
                // own.
                foreach (var containerChild in container.Children)
                {
                    scene.AddOwnership( new DynamicNodeUpdateComponent(containerChild, _slotDynamicNodeEventProducer));
                }
            }
        }
    }
}
