using BB.Bingo.RoomModules.RoundEvents.Promo.Common;

namespace BB.Bingo.RoomModules.RoundEvents.Promo.Badges.PreRound
{
    /// <summary>
    /// Presents the pre-round promo badge (pre-round badge paths) in a promo timer container.
    /// </summary>
    internal interface IPreRoundPromoBadgeViewPresenter : IPromoBadgeViewPresenter
    {
    }
}
