using BB.Bingo.RoomModules.RoundEvents.Promo.Common;

namespace BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round
{
    /// <summary>
    /// Presents the round promo badge (round badge paths) in a promo timer container.
    /// </summary>
    internal interface IRoundPromoBadgeViewPresenter : IPromoBadgeViewPresenter
    {
    }
}
