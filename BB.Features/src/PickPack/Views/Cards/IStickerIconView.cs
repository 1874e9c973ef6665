/*
 * Small sticker icon that is shown as collected or not collected.
 */
using BB.Assets;

namespace BB.Features.PickPack.Views.Cards
{
    internal interface IStickerIconView : IContentView
    {
        void SetType(bool isCollected);
    }
}
