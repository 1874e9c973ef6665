/*
 * List item that pairs a sticker template with a descriptive container, both created from template
 * paths in the constructor. WithSizes scales the sticker, hands its views to the container, and
 * attaches the container to this item's content. SetData then configures the sticker and fills the
 * description. Because only WithSizes attaches the container, it has to run before the item is
 * used. Disposal undoes the steps in reverse order.
 */
using BB.Assets;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Common.Stickers.Views;
using Monosyne;
using Monosyne.Components;
using System.Collections.Generic;

namespace BB.Features.Albums.BlitzysTale.Stickers.Views
{
    internal class BlizysTaleScrollItemStickerContainerTemplateView : ContentViewBase,
        IStickerContainerTemplateView
    {
        private readonly StickerViewElementsVisualizationConfig _config;
        private readonly global::Monosyne.Scene.V3.ContainerNode _content;
        private readonly IStickerTemplateView _stickerTemplate;
        private readonly IDescriptiveStickerTemplateContainerView _container;

        public BlizysTaleScrollItemStickerContainerTemplateView(Game game, IUiFactory uiFactory, string stickerTemplatePath, string descriptiveContainerPath, StickerViewElementsVisualizationConfig config)
        {
            _config = config;
            _content = new global::Monosyne.Scene.V3.ContainerNode(game);
            _stickerTemplate = uiFactory.Create<IScrollItemStickerTemplateView>(stickerTemplatePath, true);
            _container = uiFactory.Create<IDescriptiveStickerTemplateContainerView>(descriptiveContainerPath, true);
            // Views holds only the outer container; the sticker and description become visible
            // through it once WithSizes attaches them.
            Views = new[] {_content};
        }
        
        public override global::Monosyne.Scene.V3.ContainerNode Content => _content;
        public IReadOnlyList<global::Monosyne.Components.GameComponent> Views { get; }
        public Size ItemSize => Content.BoundingRect.Size();

        /// <summary>
        /// The tag is ignored. Each call reapplies the config and forces AppearStatic, so the inner
        /// sticker image is rebuilt every time.
        /// </summary>
        public void SetData(StickerViewModel model, int tag = (int) StickerTag.Default)
        {
            _stickerTemplate.WithConfig(_config);
            _stickerTemplate.SetData(model, (int)StickerTag.AppearStatic);
            _container.SetData(model);
        }

        /// <summary>
        /// The sticker is sized before its views are moved into the container. The container is
        /// then added under content that has already been given containerSize.
        /// </summary>
        public IStickerContainerTemplateView WithSizes(Size stickerSize, Size containerSize)
        {
            _stickerTemplate.WithSize(stickerSize);
            _container.SetStickerTemplateView(_stickerTemplate);
            Content.BoundingRect = new Monosyne.Rectangle(containerSize);
            Content.AddChild(_container);

            return this;
        }

        /// <summary>
        /// The sticker's views are taken out of the container before the sticker is disposed. The
        /// container is then removed in dispose mode.
        /// </summary>
        protected override void OnDispose()
        {
            _container.RemoveStickerTemplateView(_stickerTemplate);
            _stickerTemplate.Dispose();
            Content.RemoveChild(_container, ComponentRemoveMode.Dispose);
            base.OnDispose();
        }
    }
}
