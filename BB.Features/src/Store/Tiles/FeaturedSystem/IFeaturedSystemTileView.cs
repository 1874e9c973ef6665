/*
 * Tile view whose purchase buttons are keyed by a ulong component id, with a check that an id
 * exists and a lookup of its particles node.
 */
using BB.Features.Store.Tabs.Basis.Tiles;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Tiles.FeaturedSystem
{
    internal interface IFeaturedSystemTileView : ITileView
    {
        ContainerNode GetParticlesAnimationNodeWithPurchaseButtonId(ulong componentId);
        bool ContainsPurchaseButtonWithId(ulong componentId);
    }
}
