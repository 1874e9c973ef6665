/*
 * Exposes a prepared reward list through IDataEnumerator. Enumerate returns the stored list
 * itself, so callers see the same instance.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.User.Inventory.CityTicket
{
    public class CityTicketCreatorResult : IDataEnumerator<RewardDto>
    {
        private readonly IReadOnlyList<RewardDto> _rewards;

        public CityTicketCreatorResult(IReadOnlyList<RewardDto> rewards)
        {
            _rewards = rewards;
        }

        public IEnumerable<RewardDto> Enumerate() => _rewards;
    }
}
