/*
 * Server payload of incentive data whose success flag is set to true at construction.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.DeepLinks.Incentives.Api
{
    public class IncentiveDto : ServerPayload<IncentiveDataDto>
    {
        public IncentiveDto()
        {
            success = true;
        }
    }
}
