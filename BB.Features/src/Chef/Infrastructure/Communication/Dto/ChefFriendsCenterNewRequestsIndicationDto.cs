/*
 * Friends center indication holding only a request id.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefFriendsCenterNewRequestsIndicationDto
    {
        public string requestId;
    }
}
