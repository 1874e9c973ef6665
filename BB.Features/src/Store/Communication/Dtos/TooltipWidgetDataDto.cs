/*
 * Widget text, read directly when each tooltip item is built.
 */
namespace BB.Features.Store.Communication.Dtos
{
    public class TooltipWidgetDataDto
    {
        public string description;
    }
}
