/*
 * Contract for an object that wraps the nodes of a slot scene, given its root container.
 */
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views.Wrappers
{
    public interface ISlotSceneNodesWrapper
    {
        void Wrap(ContainerNode scene);
    }
}
