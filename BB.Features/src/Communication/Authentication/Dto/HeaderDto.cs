/*
 * Filled from the roomHeader key: skin name and a stars widget switch.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class HeaderDto
    {
        public string skinName;

        public bool starsWidgetEnabled;
    }
}
