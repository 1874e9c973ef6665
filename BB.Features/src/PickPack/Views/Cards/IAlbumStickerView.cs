/*
 * Album sticker adds collected and new-marker states to the base sticker view.
 */
namespace BB.Features.PickPack.Views.Cards
{
    internal interface IAlbumStickerView : IStickerView
    {
        void SetType(bool isCollected);
        void SetNewIndicationState(bool isNew);
    }
}
