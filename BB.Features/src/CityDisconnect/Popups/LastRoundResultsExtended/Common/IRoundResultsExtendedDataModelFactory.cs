/*
 * Declares how a sequence of reward models becomes the extended round results data model.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.Common
{
    internal interface IRoundResultsExtendedDataModelFactory
    {
        RoundResultsExtendedDataModel Create(IEnumerable<RewardModel> rewards);
    }
}
