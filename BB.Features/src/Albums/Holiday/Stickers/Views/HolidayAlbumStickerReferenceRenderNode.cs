/*
 * Renders one shared ColorCorrectionNode once per info entry. Before each draw, that entry's
 * colour, offset and position are written onto the node.
 */
using Monosyne;
using Monosyne.Scene.V3;
using BB.Assets.Nodes;

namespace BB.Features.Albums.Holiday.Stickers.Views
{
    public class HolidayAlbumStickerReferenceRenderNode : ReferenceRenderNodeBase<HolidayAlbumStickerRenderNodeInfo, ColorCorrectionNode>
    {
        public HolidayAlbumStickerReferenceRenderNode(Game game) : base(game)
        {
        }

        protected override AbstractNode PrepareNode(HolidayAlbumStickerRenderNodeInfo info)
        {
            // These writes change the shared node itself, so the values from the most recently
            // prepared entry remain on it afterwards.
            info.Node.TransformModel.Color = info.ColorModulation;
            info.Node.ColorCorrectionModel.ColorOffset = info.ColorOffset;
            info.Node.TransformModel.Position = info.Position;
            return info.Node;
        }
    }
}
