/*
 * Supplies asset paths for the daily bonus popup and its collect, reward, wheel, tooltip, button,
 * statistics and effect views.
 */
using BB.Features.DailyWheel.Communication.Dto;

namespace BB.Features.DailyBonus
{
    public interface IDailyBonusPathProvider
    {
        string DailyBonusPopupPath { get; }
        string CollecViewPath { get; }
        string CreditsRewardViewPath { get; }
        string CoinsRewardViewPath { get; }
        string WheelViewPath { get; }
        string CircleViewPath { get; }

        string WhiteWedgeViewPath { get; }
        string BlackWedgeViewPath { get; }
        string NextLevelTooltipPath { get; }
        string PurchaseButtonPath { get; }
        string StatisticsTableLinePath { get; }
        string StatisticsTimeLimitedTableLinePath { get; }
        string LootToolTipViewPath { get; }
        string WheelFireworksPath { get; }

        /// <summary>
        /// Unlike the fixed paths above, this wedge path is chosen by WheelSpinType, while the
        /// white and black wedge paths are separate properties.
        /// </summary>
        string GetWedgeViewPath(WheelSpinType type);
    }
}
