/*
 * Builds a ContainerNode scene node for a given flag id.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Inventory.UserInfo.Country
{
    public interface IFlagViewFactory
    {
        ContainerNode Create(string flagId);
    }
}
