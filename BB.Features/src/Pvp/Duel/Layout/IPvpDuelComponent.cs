/*
 * Declares a duel UI part that sets itself up under the duel's root container node.
 */
namespace BB.Features.Pvp.Duel.Layout
{
    using Monosyne.Scene.V3;

    internal interface IPvpDuelComponent
    {
        void Setup(ContainerNode duelRootNode);
    }
}
