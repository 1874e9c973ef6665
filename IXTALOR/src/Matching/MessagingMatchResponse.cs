/*
 * Matching result: the address, destination and token a client connects with.
 */
namespace IXTALOR.Matching
{
    public class MessagingMatchResponse
    {
        public string token;
        public string address;
        public string destination;
    }
}
