/*
 * Response to asking friends for an ingredient. On top of the shared status fields it carries
 * inbox timers, which Enumerate returns as the timers array itself.
 */
using System.Collections.Generic;
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using BB.Features.Communication;
using BB.Features.Communication.Gifts.Dto;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefRequestIngredientFromFriendsResponse : ChefStatusResponseDtoBase, IDataEnumerator<InboxTimerDto>
    {
        public InboxTimerDto[] timers;

        public IEnumerable<InboxTimerDto> Enumerate()
        {
            return timers;
        }
    }
}
