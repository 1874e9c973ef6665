/*
 * Common sticker display: a name, an icon view and an integer rarity.
 */
using BB.Assets;

namespace BB.Features.PickPack.Views.Cards
{
    internal interface IStickerView : IContentView
    {
        void SetName(string name);

        void AddIcon(IStickerIconView view);

        void SetRarity(int rarity);
    }
}
