/*
 * Creates the daily bonus view, its config, and an array of fly item views from per-item configs,
 * with the concrete view type chosen by the TView argument.
 */
using BB.Features.BlitzyFortune.Modules.DailyBonus.Views;
using BB.Features.BlitzyFortune.Modules.DailyBonus.Views.FlyItemView;

namespace BB.Features.BlitzyFortune.Modules.DailyBonus.Common
{
    public interface IDailyBonusViewFactory
    {
        IDailyBonusView CreateDailyBonusView();

        DailyBonusViewConfig CreateDailyBonusViewConfig();

        IFlyItemView[] CreateFlyItemsViews<TView>(FlyItemViewConfig[] flyItemsViewConfigs)
            where TView : IFlyItemView;
    }
}
