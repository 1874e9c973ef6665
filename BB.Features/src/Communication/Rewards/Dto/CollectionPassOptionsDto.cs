/*
 * Collection pass data inside reward options.
 */
namespace BB.Features.Communication.Rewards.Dto
{
    public class CollectionPassOptionsDto
    {
        public string id;
        public long expiration_time_utc;
        public int time_left_sec;
    }
}
