/*
 * Holiday content view that holds sticker nodes and shadow nodes through separate add and remove
 * pairs. Each remove takes a ComponentRemoveMode that defaults to LogError when the caller passes
 * none.
 */
using BB.Assets;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.Holiday.Stickers.Views
{
    public interface IHolidayAlbumStickerContainerView : IContentView
    {
        void AddSticker(AbstractNode view);

        void RemoveSticker(
            AbstractNode view,
            ComponentRemoveMode mode = ComponentRemoveMode.LogError);

        void AddShadow(AbstractNode view);

        void RemoveShadow(
            AbstractNode view,
            ComponentRemoveMode mode = ComponentRemoveMode.LogError);
    }
}
