/*
 * Holds a restaurant id.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class SpecialChestDto
    {
        public int restaurantId;
    }
}
