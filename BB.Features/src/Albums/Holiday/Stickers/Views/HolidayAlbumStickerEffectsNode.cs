/*
 * Draws one ColorCorrectionNode five times through a reference render node to give it an outline.
 * Four copies are shifted by GlowBorder pixels in each axis direction and use the glow offset
 * colour. A fifth copy sits at the original position and uses the template offset. ShowEnabled and
 * ShowDisabled only change the colours, and every change rebuilds the draw list.
 */
using Monosyne;
using Monosyne.Graphics.Effects;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.Holiday.Stickers.Views
{
    public class HolidayAlbumStickerEffectsNode : ContainerNode
    {
        /// <summary>
        /// Shift in pixels for each outline copy. For a node at (10, 20), the copies land at (12,
        /// 20), (10, 18), (8, 20) and (10, 22).
        /// </summary>
        private const int GlowBorder = 2;

        private readonly HolidayAlbumStickerReferenceRenderNode _node;

        private Color _templateColorOffset;
        private Color _glowColorOffset;
        private Color _colorModulation;
        private ColorCorrectionNode _view;

        /// <summary>
        /// Offset applied to the centre copy in the disabled state, in place of black.
        /// </summary>
        private static readonly Color TemplateDisabledColor = new Color(20, 70, 140);

        public HolidayAlbumStickerEffectsNode(Game game) : base(game)
        {
            _node = new HolidayAlbumStickerReferenceRenderNode(game);
            AddChild(_node);
        }

        public void SetView(ColorCorrectionNode view)
        {
            _view = view;
            // Refresh does nothing while no view is set, so colours chosen before SetView take
            // effect here.
            Refresh();
        }

        public void ShowEnabled()
        {
            _templateColorOffset = Color.Black;
            _glowColorOffset = Color.White;
            _colorModulation = Color.White;
            Refresh();
        }

        public void ShowDisabled()
        {
            _templateColorOffset = TemplateDisabledColor;
            _glowColorOffset = Color.White;
            _colorModulation = Color.Black;
            Refresh();
        }

        private void Refresh()
        {
            if (_view != null)
            {
                // The list is cleared before refilling, so repeated calls replace the five entries
                // instead of adding to them.
                _node.Clear();
                var view = _view;
                // The base position is read once here. Every entry stores an absolute position
                // derived from it.
                var pos = view.TransformModel.Position;
                _node.Infos.Add(new HolidayAlbumStickerRenderNodeInfo(view, new ColorF(_glowColorOffset), _colorModulation, pos + new Vector2D(GlowBorder, 0)));
                _node.Infos.Add(new HolidayAlbumStickerRenderNodeInfo(view, new ColorF(_glowColorOffset), _colorModulation, pos + new Vector2D(0, -GlowBorder)));
                _node.Infos.Add(new HolidayAlbumStickerRenderNodeInfo(view, new ColorF(_glowColorOffset), _colorModulation, pos + new Vector2D(-GlowBorder, 0)));
                // Only the last outline copy passes true for flushBatch, just before the centre
                // copy is queued.
                _node.Infos.Add(new HolidayAlbumStickerRenderNodeInfo(view, new ColorF(_glowColorOffset), _colorModulation, pos + new Vector2D(0, GlowBorder), true));
                // The centre copy comes last. When entries are prepared in list order, this leaves
                // the shared node at its base position, which is the position the next Refresh
                // reads.
                _node.Infos.Add(new HolidayAlbumStickerRenderNodeInfo(view, new ColorF(_templateColorOffset), _colorModulation, pos));
            }
        }
    }
}
