/*
 * Paging parameters for a friends request: page size and starting offset.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models
{
    public class GetNfcRallyFriendsRequest
    {
        public int size;
        public int offset;
    }
}
