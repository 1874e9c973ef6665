/*
 * Daily bonus path resolver that adds the popup, fly item view and config paths to the bundle id
 * provider.
 */
using BB.Features.BlitzyFortune.Common;

namespace BB.Features.BlitzyFortune.Modules.DailyBonus.Common
{
    internal interface IDailyBonusPathResolver: IBlitzyFortuneBundleIdProvider
    {
        string GetPopupPath();
        string GetFlyItemViewPath();
        string GetConfigPath();
    }
}
