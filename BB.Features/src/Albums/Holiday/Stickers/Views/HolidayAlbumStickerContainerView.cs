/*
 * Wraps a loaded container layout that exposes two slots, the "sticker" and "shadow" nodes found
 * by id. Callers attach and remove their own nodes there.
 */
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Albums.Common.Stickers;
using Monosyne.Components;

namespace BB.Features.Albums.Holiday.Stickers.Views
{
    internal class HolidayAlbumStickerContainerView : UiControl, IHolidayAlbumStickerContainerView
    {
        private readonly ContainerNode _stickerPlaceholder;
        private readonly ControlNode _shadowPlaceholder;

        public HolidayAlbumStickerContainerView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _stickerPlaceholder = rootNode.FindById<ContainerNode>("sticker");
            _shadowPlaceholder = rootNode.FindById<ControlNode>("shadow");
        }

        public void AddSticker(AbstractNode view)
        {
            _stickerPlaceholder.AddChild(view);
        }

        /// <summary>
        /// Removal defaults to disposing the removed node. Callers that keep ownership, like
        /// HolidayAlbumStickerView, pass Detach and dispose the node themselves.
        /// </summary>
        public void RemoveSticker(AbstractNode view, ComponentRemoveMode mode = ComponentRemoveMode.Dispose)
        {
            _stickerPlaceholder.RemoveChild(view, mode);
        }

        public void AddShadow(AbstractNode view)
        {
            _shadowPlaceholder.AddChild(view);
        }

        public void RemoveShadow(AbstractNode view, ComponentRemoveMode mode = ComponentRemoveMode.Dispose)
        {
            _shadowPlaceholder.RemoveChild(view, mode);
        }
    }
}
