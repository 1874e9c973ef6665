/*
 * Widget view that exposes its decoration view component.
 */
using BB.Features.TopPanel.Widgets.Common.Views;

namespace BB.Features.TopPanel.Widgets.Decorations.Common.Views
{
    public interface IWidgetDecorationComponentHolder : IWidgetView
    {
        IWidgetDecorationViewComponent WidgetDecorationComponent { get; }
    }
}
