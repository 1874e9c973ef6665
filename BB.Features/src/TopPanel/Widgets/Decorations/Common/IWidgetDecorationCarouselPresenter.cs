/*
 * Disposable decoration carousel for one widget: Initialize binds a controller, a widget type and
 * a view component, and StartCarousel takes a decorations model that CarouselStarted then reports.
 */
using BB.Controllers;
using BB.Features.TopPanel.Widgets.Decorations.Common.Models;
using BB.Features.TopPanel.Widgets.Decorations.Common.Views;
using System;

namespace BB.Features.TopPanel.Widgets.Decorations.Common
{
    public interface IWidgetDecorationCarouselPresenter : IDisposable
    {
        event Action<WidgetDecorationsModel> CarouselStarted;
        void Initialize(ControllerBase controller, WidgetsSupportingDecorations widgetType, IWidgetDecorationViewComponent decorationViewComponent);
        void StartCarousel(WidgetDecorationsModel widgetsDecorations);
    }
}
