/*
 * Teaser and tooltip settings of the boost.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ThanksgivingBoostDto
    {
        public ThanksgivingBoostTeaserDto teaser;
        public ThanksgivingBoostTooltipDto tooltip;
    }
}
