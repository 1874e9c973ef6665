/*
 * Four integer counts, one for each size from small to extra large.
 */
namespace BB.Features.Communication.Authentication.Dto.RoomModules.DiceMeta
{
    public class CollectedItemsDto
    {
        public int small;

        public int medium;

        public int large;

        public int extra_large;
    }
}
