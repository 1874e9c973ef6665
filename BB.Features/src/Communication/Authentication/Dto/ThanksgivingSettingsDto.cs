/*
 * Side widget flag and widget type.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ThanksgivingSettingsDto
    {
        public bool isRoundSideWidgetActive;
        public PreRoundWidgetType widgetType;
    }
}
