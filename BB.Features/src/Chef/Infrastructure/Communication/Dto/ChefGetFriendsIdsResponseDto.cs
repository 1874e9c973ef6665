/*
 * Friend id lookup reply: the base status plus the returned friend ids.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefGetFriendsIdsResponseDto : ChefStatusResponseDtoBase
    {
        public string[] friendsIds;
    }
}
