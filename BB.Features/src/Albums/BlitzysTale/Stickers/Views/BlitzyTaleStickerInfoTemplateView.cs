/*
 * Shows a sticker in the info view by reusing the shared sticker template, scaling its content to
 * a requested size and always drawing the sticker statically.
 */
using BB.Features.Albums.BlitzysTale.Stickers.Views;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Common.Stickers.Views;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.BlitzysTale.Stickers.Views
{
    internal class BlitzyTaleStickerInfoTemplateView : BlitzysTaleStickerTemplateViewBase, IStickerInfoTemplateView
    {
        public BlitzyTaleStickerInfoTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IStickerViewFactory stickerViewFactory) : base(rootNode, contentManager, stickerViewFactory)
        {
        }

        public override IStickerTemplateView WithSize(Size size)
        {
            Content.Scale(size, StretchMode.Iso);
            // Returning this lets callers chain the call after WithConfig.
            return this;
        }

        /// <summary>
        /// Any requested tag is ignored; the info view always shows the sticker statically, without
        /// animations.
        /// </summary>
        public override void SetData(StickerViewModel model, int tag = 0)
        {
            // AppearStatic goes through SetView, so each call disposes the previous sticker view
            // and builds a new one at the placeholder's current size.
            base.SetData(model, (int)StickerTag.AppearStatic);
        }
    }
}
