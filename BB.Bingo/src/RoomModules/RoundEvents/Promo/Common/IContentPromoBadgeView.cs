using BB.Assets;
using BB.Bingo.Room.Common.Promo;

namespace BB.Bingo.RoomModules.RoundEvents.Promo.Common
{
    /// <summary>
    /// A promo badge loaded as content: the view the badge factories create and the promos
    /// manager drives as the longest promo's timer view (PromoBadgeView).
    /// </summary>
    internal interface IContentPromoBadgeView : IContentView, IPromoTimerView
    {
    }
}
