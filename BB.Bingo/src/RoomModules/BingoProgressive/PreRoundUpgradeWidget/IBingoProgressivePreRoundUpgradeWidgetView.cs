/*
 * Pre-round upgrade widget view that adds a promo on/off switch.
 */
using BB.Bingo.RoomBasis.Bff.Badges;

namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundUpgradeWidget
{
    public interface IBingoProgressivePreRoundUpgradeWidgetView : IPreRoundUpgradeBffModeWidgetView
    {
        void SetPromoState(bool active);
    }
}
