/*
 * Declares a one-way conversion from IncentiveResponse to IncentiveModel.
 */
using BB.Features.DeepLinks.Incentives.Models;
using System;

namespace BB.Features.DeepLinks.Incentives.Api.Converters
{
    public interface IIncentiveConverter
    {
        IncentiveModel Convert(IncentiveResponse incentiveResponse);
    }
}
