/*
 * Opens the city tier collection popup at the end of a round, but only when the round won city
 * progress and the round's city has multiple tier collections. Otherwise it returns an already
 * completed task, so the end-round flow moves on at once.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.Room.Round.Common;
using BB.Controllers;
using BB.Features.City;
using BB.Features.Inventory.Popups.Tiers;
using BB.Features.Models.Rewards;
using Core.Utils;

namespace BB.Bingo.Room.Round.EndFlow.Steps
{
    public class ShowNextTierCommand : IShowNextTierCommand
    {
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly IOpenCityTierCollectionPopupCommand _openCityTierCollectionPopupCommand;

        public ShowNextTierCommand(
            Func<int, ICityFacade> cityFacadeFactory,
            IOpenCityTierCollectionPopupCommand openCityTierCollectionPopupCommand)
        {
            _cityFacadeFactory = cityFacadeFactory;
            _openCityTierCollectionPopupCommand = openCityTierCollectionPopupCommand;
        }

        public Task ExecuteAsync(ControllerBase controller, RoundSummaryContext roundSummaryContext)
        {
            var cityFacade = _cityFacadeFactory(roundSummaryContext.CityInfo.Id);

            // The city facade is created from the city id in the context before either condition
            // is checked, even when no CityProgress reward was won.
            if (roundSummaryContext.WonRewards.Any(r => r.Type == RewardType.CityProgress)
                && cityFacade.TiersInfo.HasMultipleCollections)
            {
                return _openCityTierCollectionPopupCommand.ExecuteAsync(controller, roundSummaryContext.CityInfo.Id,
                    null, false, null, true);
            }

            return TaskUtils.CompletedTask;
        }
    }
}
