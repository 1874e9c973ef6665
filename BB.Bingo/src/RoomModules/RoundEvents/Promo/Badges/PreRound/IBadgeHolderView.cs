using BB.Assets;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomModules.RoundEvents.Promo.Common;

namespace BB.Bingo.RoomModules.RoundEvents.Promo.Badges.PreRound
{
    /// <summary>Представление бэйджа с обработкой времени.</summary>
    internal interface IBadgeHolderView : IContentPromoBadgeView
    {
        /// <summary>
        /// Установить представление бэйджа.
        /// </summary>
        /// <param name="view">Представление бэйджа.</param>
        void SetBadgeView(IContentPromoBadgeView view);
    }
}
