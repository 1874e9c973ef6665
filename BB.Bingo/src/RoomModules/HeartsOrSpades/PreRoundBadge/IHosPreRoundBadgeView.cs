/*
 * Pre-round badge contract for Hearts or Spades that, over the upgrade-mode widget, switches
 * between normal and promo reward states and sets current and previous reward text.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.Bff.Badges;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.HeartsOrSpades.PreRoundBadge
{
    public interface IHosPreRoundBadgeView : IPreRoundUpgradeBffModeWidgetView
    {
        void SetNormalRewardState();
        void SetPromoRewardState();
        void SetRewardText(string text);
        void SetOldRewardText(string text);
    }
}
