/*
 * Daily-wheel part of the BlitzyFortune path resolver. It maps a skin or asset name to bundle and
 * asset paths for the daily bonus, background, wheels, wedges and elite banner.
 */
using BB.Features.BlitzyFortune.Modules.DailyWheel.Communication.Models;

namespace BB.Features.BlitzyFortune.Common {
    internal interface IBlitzyFortunePathResolver {
        string GetBlitzyFortuneDailyBonusBundlePath(string skin);
        string GetDailyBonusPopupPath(string asset);
        string GetDailyBonusFlyItemViewPath(string asset);
        string GetDailyBonusConfigPath(string asset);
        string GetBlitzyFortuneBackgroundBundlePath(string skin);
        string GetBlitzyFortuneBackgroundPath(string skin);
        string GetBlitzyFortuneWheelBundlePath(string skin);
        string GetDailyWheelPath(string skin, WheelType wheelType);
        /// <summary>
        /// A wedge path depends on the skin, the wheel type and the wedge type together.
        /// </summary>
        string GetWedgePath(string skin, WheelType wheelType, WedgeType wedgeType);
        string GetEliteBannerPath(string skin);
    }
}
