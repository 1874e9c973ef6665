/*
 * Gives the current decorations for each widget type, plus an event source that raises changed
 * decorations.
 */
using BB.Features.TopPanel.Widgets.Decorations.Common.Models;
using Core.Events;

namespace BB.Features.TopPanel.Widgets.Decorations.Common
{
    public interface IWidgetsDecorationsProvider
    {
        EventSource<WidgetDecorationsModel> WidgetDecorationsChanged { get; }

        WidgetDecorationsModel GetWidgetDecorations(WidgetsSupportingDecorations widgetType);
    }
}
