/*
 * Plain data holder for a city id, a join user id and a join source.
 */
namespace BB.Slots.Common.Controllers.Parameters
{
    public class SlotCityControllerParams
    {
        public int CityId;
        public string JoinUserId;
        public string JoinSource;
    }
}
