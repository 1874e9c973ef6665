/*
 * Produces the daily credits widget view; it takes no arguments.
 */
using BB.Features.BlitzyFortune.Modules.DailyCreditsWidget.Views;

namespace BB.Features.BlitzyFortune.Modules.DailyCreditsWidget.Common
{
    internal interface IDailyCreditsWidgetViewFactory
    {
        IDailyCreditsWidgetView CreateDailyCreditsWidgetView();
    }
}
