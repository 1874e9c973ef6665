/*
 * Builds the asset bundle id and the popup, fly-item and config paths for the daily bonus. Each is
 * placed under a folder named by the skin, which is read once from the open state at construction.
 * The three file paths all sit under the bundle id's folder.
 */
using BB.Features.BlitzyFortune.Common;

namespace BB.Features.BlitzyFortune.Modules.DailyBonus.Common
{
    
    internal class DailyBonusPathResolver : IDailyBonusPathResolver, IBlitzyFortuneBundleIdProvider
    {
        private readonly string _skin;
        
        public DailyBonusPathResolver(IBlitzyFortuneContext blitzyFortuneContext)
        {
            // Only the value read here is used, so this instance does not see a later change of
            // skin in the open state.
            _skin = blitzyFortuneContext.OpenState.Skin;
        }

        public string GetBundleId() => string.Format("dynamic/features/blitzy_fortune/daily_bonus/{0}", _skin);
        
        public string GetPopupPath() => string.Format("dynamic/features/blitzy_fortune/daily_bonus/{0}/popup.object", _skin);
        
        public string GetFlyItemViewPath() => string.Format("dynamic/features/blitzy_fortune/daily_bonus/{0}/fly_item.object", _skin);
        
        public string GetConfigPath() => string.Format("dynamic/features/blitzy_fortune/daily_bonus/{0}/config.json", _skin);
    }
}
