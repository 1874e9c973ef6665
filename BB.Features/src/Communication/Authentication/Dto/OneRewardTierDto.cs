/*
 * Tier id paired with a name.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class OneRewardTierDto
    {
        public int oneRewardTierId;
        public string name;
    }
}
