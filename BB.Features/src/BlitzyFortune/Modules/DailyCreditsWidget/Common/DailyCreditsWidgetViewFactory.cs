/*
 * Builds the daily credits widget view by asking the UI factory to create IDailyCreditsWidgetView
 * from the path that the Blitzy Fortune path resolver supplies.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Modules.DailyCreditsWidget.Views;

namespace BB.Features.BlitzyFortune.Modules.DailyCreditsWidget.Common
{
    internal class DailyCreditsWidgetViewFactory : IDailyCreditsWidgetViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IBlitzyFortuneMainPathResolver _blitzyFortuneMainPathResolver;

        public DailyCreditsWidgetViewFactory(IUiFactory uiFactory, IBlitzyFortuneMainPathResolver blitzyFortuneMainPathResolver)
        {
            _uiFactory = uiFactory;
            _blitzyFortuneMainPathResolver = blitzyFortuneMainPathResolver;
        }

        /// <summary>
        /// Each call creates a new view, and the caller owns it.
        /// </summary>
        public IDailyCreditsWidgetView CreateDailyCreditsWidgetView() =>
            _uiFactory.Create<IDailyCreditsWidgetView>(_blitzyFortuneMainPathResolver.GetDailyCreditsWidgetViewPath(), true);
    }
}
