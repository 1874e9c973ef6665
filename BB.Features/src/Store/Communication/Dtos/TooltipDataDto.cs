/*
 * Structured boost tooltip that, when present, replaces the boost's plain tooltip_description.
 */
namespace BB.Features.Store.Communication.Dtos
{
    public class TooltipDataDto
    {
        public TooltipExtraItemDto[] extraItems;
        
        public string tooltipDescription;
        
        public bool showIcon;
    }
}
