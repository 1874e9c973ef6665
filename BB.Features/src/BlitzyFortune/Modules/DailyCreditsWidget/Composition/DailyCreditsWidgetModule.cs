/*
 * Registers the daily credits widget's controller, view factory and view. The view is
 * ExternallyOwned, and its controller disposes it itself in OnDispose.
 */
using BB.Features.BlitzyFortune.Modules.DailyCreditsWidget.Controllers;
using BB.Features.BlitzyFortune.Modules.DailyCreditsWidget.Common;
using BB.Features.BlitzyFortune.Modules.DailyCreditsWidget.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.BlitzyFortune.Modules.DailyCreditsWidget.Composition
{
    internal class DailyCreditsWidgetModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.RegisterController<DailyCreditsWidgetController>();
            container.Register<IDailyCreditsWidgetViewFactory, DailyCreditsWidgetViewFactory>();
            container.Register<IDailyCreditsWidgetView, DailyCreditsWidgetView>().ExternallyOwned();
        }
    }
}
