/*
 * Update-check request body: the city id plus the inherited session id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.City.Model
{
    public class CheckUpdateCityRequest : AuthenticatedRequestBase
    {
        public int city_id;
    }
}
