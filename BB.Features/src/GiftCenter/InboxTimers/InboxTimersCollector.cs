/*
 * Reads each inbox timer item from the enumerator, converts it to a model with ToModel, and passes
 * it to the repository's AddOrUpdate. Items are handled one at a time in enumeration order.
 */
using BB.Features.Communication;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.InboxTimers.Models;

namespace BB.Features.GiftCenter.InboxTimers
{
    internal class InboxTimersCollector : IRequestCollector<InboxTimerDto>
    {
        private readonly IInboxTimersRepository _repository;

        public InboxTimersCollector(IInboxTimersRepository repository)
        {
            _repository = repository;
        }

        public void Collect(IDataEnumerator<InboxTimerDto> enumerator)
        {
            foreach (var dto in enumerator.Enumerate())
            {
                var model = dto.ToModel();

                _repository.AddOrUpdate(model);
            }
        }
    }
}
