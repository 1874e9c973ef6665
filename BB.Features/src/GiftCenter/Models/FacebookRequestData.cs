/*
 * Holds an origin id and gameref, which SocialMessageFactory serializes to JSON as request data.
 */
namespace BB.Features.GiftCenter.Models
{
    internal class FacebookRequestData
    {
        public int originId;

        public string gameref;
    }
}
