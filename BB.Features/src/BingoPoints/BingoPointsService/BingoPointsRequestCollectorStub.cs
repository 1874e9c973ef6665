/*
 * Request collector for contests data; Collect does nothing and leaves the enumerator untouched.
 */
using BB.Features.Communication;
using BB.Features.Communication.Friends.Dto;

namespace BB.Features.BingoPoints.BingoPointsService
{
    class BingoPointsRequestCollectorStub : IRequestCollector<ContestsDto>
    {
        public void Collect(IDataEnumerator<ContestsDto> enumerator)
        {

        }
    }
}
