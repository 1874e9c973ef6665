/*
 * Builds the sticker template used in info displays. WithSize only scales Content, and SetData
 * always takes the data-only path of the base class.
 */
using Monosyne;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using BB.Assets;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Common.Stickers.Views;
using BB.MonosyneExt;

namespace BB.Features.Albums.Holiday.Stickers.Views
{
    public class HolidayAlbumStickerInfoTemplateView : HolidayAlbumStickerTemplateViewBase, IStickerInfoTemplateView
    {
        public HolidayAlbumStickerInfoTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager, IStickerViewFactory stickerViewFactory) : base(rootNode, contentManager, stickerViewFactory)
        {
        }

        public override IStickerTemplateView WithSize(Size size)
        {
            Content.Scale(size);
            return this;
        }

        public override void SetData(StickerViewModel model, int tag = 0)
        {
            // The caller's tag is ignored, so this view never creates or animates a sticker view.
            // It only updates button and badge states.
            base.SetData(model, (int)StickerTag.SetData);
        }
    }
}
