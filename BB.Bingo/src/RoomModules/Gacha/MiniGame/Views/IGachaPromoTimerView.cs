using BB.Assets;
using BB.Bingo.Room.Common.Promo;

namespace BB.Bingo.RoomModules.Gacha.MiniGame.Views
{
    /// <summary>
    /// The gacha mini-game's promo countdown.
    /// </summary>
    internal interface IGachaPromoTimerView : IPromoTimerView, IContentView
    {
    }
}
