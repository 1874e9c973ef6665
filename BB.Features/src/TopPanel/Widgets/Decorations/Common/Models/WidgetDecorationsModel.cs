/*
 * Pairs one widget kind with its decorations; it is the unit raised to listeners when a widget
 * changes and the input to that widget's carousel.
 */
using Core.Utils;

namespace BB.Features.TopPanel.Widgets.Decorations.Common.Models
{
    public class WidgetDecorationsModel
    {
        public readonly WidgetsSupportingDecorations WidgetType;
        public readonly WidgetDecorationModel[] Decorations;

        public WidgetDecorationsModel(WidgetsSupportingDecorations widgetType, WidgetDecorationModel[] decorations)
        {
            WidgetType = widgetType;
            Decorations = decorations;
        }
    }
}
