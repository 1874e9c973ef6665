/*
 * Holds the settings for one draw of a ColorCorrectionNode: colour offset, colour modulation and
 * absolute position. The optional flushBatch flag is passed to the base class.
 */
using Monosyne;
using Monosyne.Scene.V3;
using BB.Assets.Nodes;

namespace BB.Features.Albums.Holiday.Stickers.Views
{
    public class HolidayAlbumStickerRenderNodeInfo : RenderNodeInfo<ColorCorrectionNode>
    {
        public readonly ColorF ColorOffset;
        public readonly Color ColorModulation;
        public readonly Vector2D Position;

        public HolidayAlbumStickerRenderNodeInfo(ColorCorrectionNode node, ColorF colorOffset, Color colorModulation, Vector2D position, bool flushBatch = false) : base(node, flushBatch)
        {
            ColorOffset = colorOffset;
            ColorModulation = colorModulation;
            Position = position;
        }
    }
}
