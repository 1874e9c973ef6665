/*
 * One card in the Gems mini-game, identified by CardNumber and reached through its button node. It
 * can be enabled or disabled, priced plainly or with a promo and old price, given a chest view and
 * set up for scratching on a tiles view.
 */
using BB.Assets;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame.Views
{
    public interface IGemsCardComponent
    {
        AbstractButtonNode ButtonNode { get; }
        int CardNumber { get; }
        void Disable();
        void Enable();
        void SetChestView(IContentView contentView);
        void SetupScratch(IGemsCardsTilesView tilesView);
        void SetCardPrice(int price);
        void SetCardPromoPrice(int price, int oldPrice);
    }
}
