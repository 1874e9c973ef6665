/*
 * Mutable record pairing a request id with its recipient ids.
 */
namespace BB.SocialNetwork
{
    public class SocialNetworkInvite
    {
        public string RequestId;
        public string[] Recipients;
    }
}
