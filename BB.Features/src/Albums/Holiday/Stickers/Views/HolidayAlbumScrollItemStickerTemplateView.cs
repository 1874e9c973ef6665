/*
 * Builds the scroll-list variant of a holiday album sticker template. The glow, tradable
 * background and sticker nodes are exposed as separate top-level views alongside the root.
 * WithSize scales Content, takes those three nodes out of their parent with
 * RemoveFromParentSavingPosition and gives each Content's scale. The handles returned by those
 * calls are disposed on teardown.
 */
using System;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.Assets;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Common.Stickers.Views;
using BB.MonosyneExt;
using BB.UI.ModelView;
using Monosyne.MVC;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.Holiday.Stickers.Views
{
    public class HolidayAlbumScrollItemStickerTemplateView : HolidayAlbumStickerTemplateViewBase, IScrollItemStickerTemplateView
    {
        private IDisposable _stickerRemoveFromParentDisposable;
        private IDisposable _tradableRemoveFromParentDisposable;
        private IDisposable _glowRemoveFromParentDisposable;

        public HolidayAlbumScrollItemStickerTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager, IStickerViewFactory stickerViewFactory) : base(rootNode, contentManager, stickerViewFactory)
        {
            // The array order Glow, TradableBackground, Sticker, root matches the ascending
            // DrawOrder values 0 to 3 assigned in the base constructor.
            Views = new AbstractNode[]
                        {
                            Glow,
                            TradableBackground,
                            Sticker,
                            _rootNode,
                        };
        }

        public override IStickerTemplateView WithSize(Size size)
        {
            // Content is scaled first, so the scale copied onto each taken-out node below is the
            // final one and they keep matching the scaled content.
            Content.Scale(size);
            _stickerRemoveFromParentDisposable = Sticker.RemoveFromParentSavingPosition();
            Sticker.TransformModel.Scale = Content.TransformModel.Scale;
            _tradableRemoveFromParentDisposable = TradableBackground.RemoveFromParentSavingPosition();
            TradableBackground.TransformModel.Scale = Content.TransformModel.Scale;
            _glowRemoveFromParentDisposable = Glow.RemoveFromParentSavingPosition();
            Glow.TransformModel.Scale = Content.TransformModel.Scale;
            return this;
        }

        protected override void OnDispose()
        {
            // The handles are still null if WithSize was never called, which is why each is
            // disposed only when present.
            _stickerRemoveFromParentDisposable.DisposeIfNotNull();
            _tradableRemoveFromParentDisposable.DisposeIfNotNull();
            _glowRemoveFromParentDisposable.DisposeIfNotNull();
            base.OnDispose();
        }
    }
}
