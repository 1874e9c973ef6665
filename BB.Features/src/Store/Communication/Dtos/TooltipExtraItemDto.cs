/*
 * Tooltip widget, where only widgetType card_discount maps to a known type.
 */
namespace BB.Features.Store.Communication.Dtos
{
    public class TooltipExtraItemDto
    {
        public string widgetType;
        
        public string widgetName;

        public TooltipWidgetDataDto widgetData;
    }
}
