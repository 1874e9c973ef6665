/*
 * Album 4 sticker scroll item that adds a numbered index badge to the holiday album sticker
 * template. The constructor finds the badge node, its number text and its set backgrounds.
 * WithSize scales the content, then lifts the sticker, tradable background and glow out of their
 * parent, keeping their positions and copying the content scale to them. The handles from those
 * moves are held until OnDispose, which releases them before the base disposal. SetStickerData
 * fills the badge only when the view config asks for an index.
 */
using System;
using BB.Assets;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers.Views;
using BB.Features.Albums.Holiday.Stickers.Views;
using BB.Features.Albums.Common.Stickers;
using BB.UI.ModelView;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.Album4.Stickers.Views
{
    class Album4ScrollItemStickerTemplateView
        : HolidayAlbumStickerTemplateViewBase, IScrollItemStickerTemplateView
    {
        private readonly IControlComponentHolder _stickerIndexNode;
        private readonly IControlComponentHolder _stickerIndexBackgrounds;
        private readonly AbstractTextRendererNode _stickerIndexText;

        private IDisposable _stickerRemoveFromParentDisposable;

        private IDisposable _tradableRemoveFromParentDisposable;
        private IDisposable _glowRemoveFromParentDisposable;

        public Album4ScrollItemStickerTemplateView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IStickerViewFactory stickerViewFactory)
            : base(rootNode, contentManager, stickerViewFactory)
        {
            Views = new AbstractNode[]
            {
                Glow,
                TradableBackground,
                Sticker,
                _rootNode,
            };

            // The badge lookups expect a "sticker_index" container in the template, holding
            // "tf_number" and "sets".
            _stickerIndexNode = rootNode.FindById<IControlComponentHolder>("sticker_index");
            _stickerIndexText = (_stickerIndexNode as ContainerNode).FindById<AbstractTextRendererNode>("tf_number");
            _stickerIndexBackgrounds = (_stickerIndexNode as ContainerNode).FindById<IControlComponentHolder>("sets");
        }

        public override IStickerTemplateView WithSize(Size size)
        {
            Content.Scale(size, StretchMode.Stretch, StretchDirection.UpAndDown);

            _stickerRemoveFromParentDisposable =
                Sticker.RemoveFromParentSavingPosition();
            // The detached sticker takes Content's scale directly, so it keeps the size Content
            // was scaled to. The tradable background and glow below get the same treatment.
            Sticker.TransformModel.Scale = Content.TransformModel.Scale;

            _tradableRemoveFromParentDisposable =
                TradableBackground.RemoveFromParentSavingPosition();
            TradableBackground.TransformModel.Scale = Content.TransformModel.Scale;
            
            _glowRemoveFromParentDisposable =
                Glow.RemoveFromParentSavingPosition();
            Glow.TransformModel.Scale = Content.TransformModel.Scale;

            return this;
        }

        protected override void SetStickerData(StickerViewModel model)
        {
            base.SetStickerData(model);
            if (ViewConfig.WithIndex)
            {
                SetupStickerindex(model);
            }
        }
        
        protected override void OnDispose()
        {
            // Each removal handle is disposed only if WithSize created it, so a view that was
            // never sized skips these steps.
            _stickerRemoveFromParentDisposable.DisposeIfNotNull();
            _tradableRemoveFromParentDisposable.DisposeIfNotNull();
            _glowRemoveFromParentDisposable.DisposeIfNotNull();
            base.OnDispose();
        }

        private void SetupStickerindex(StickerViewModel model)
        {
            // An enabled sticker hides the badge. Otherwise the badge is shown with its set
            // background state, e.g. SetId 2 selects "set_2", and with the index formatted using
            // comma separators.
            if (model.Enabled)
            {
                _stickerIndexNode.ToState("hide");
                return;
            }
            _stickerIndexNode.ToState("show");
            _stickerIndexBackgrounds.ToState($"set_{model.SetId}");
            _stickerIndexText.SetText(model.StickerIndex.ToCommaSeparatedString());
        }
    }
}
