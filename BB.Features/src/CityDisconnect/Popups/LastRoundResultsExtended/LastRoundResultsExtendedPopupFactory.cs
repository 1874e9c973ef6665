/*
 * Builds the extended last-round-results popup from a list of rewards. The rewards become a data
 * model first; if the model has no items, an empty result is returned and no resource is loaded.
 * Otherwise the popup resource is loaded and, only if loading completed, filled in: level progress
 * from the session inventory, a fixed title, the city's small postcard, the issue-message flag and
 * the data model. A load that does not complete is returned unchanged and unconfigured.
 */
using System.Threading.Tasks;
using BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.Common;
using BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.Views;
using BB.Features.Communication;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.RoundResults;
using System.Collections.Generic;
using System.Threading;
using BB.Features.City;
using Core;

namespace BB.Features.CityDisconnect.Popups.LastRoundResultsExtended
{
    internal class LastRoundResultsExtendedPopupFactory : ILastRoundResultsExtendedPopupFactory
    {
        private readonly GameSession _gameSession;
        private readonly ICreateResourceCommand _createResourceCommand;
        /// <summary>
        /// Builds a city facade from a city id. It is called once per CreateAsync with the
        /// requested id.
        /// </summary>
        private readonly System.Func<int, ICityFacade> _cityFacadeFactory;
        private readonly IRoundResultsExtendedDataModelFactory _roundResultsExtendedDataModelFactory;
        private readonly ILevelProgressComponentFactory _levelProgressComponentFactory;

        public LastRoundResultsExtendedPopupFactory(
            GameSession gameSession,
            ICreateResourceCommand createResourceCommand,
            System.Func<int, ICityFacade> cityFacadeFactory,
            IRoundResultsExtendedDataModelFactory roundResultsExtendedDataModelFactory,
            ILevelProgressComponentFactory levelProgressComponentFactory)
        {
            _gameSession = gameSession;
            _createResourceCommand = createResourceCommand;
            _cityFacadeFactory = cityFacadeFactory;
            _roundResultsExtendedDataModelFactory = roundResultsExtendedDataModelFactory;
            _levelProgressComponentFactory = levelProgressComponentFactory;
        }

        public async Task<IOperationResult<ILastRoundResultsExtendedPopup>> CreateAsync(
            int cityId,
            bool isForfeit,
            IEnumerable<RewardModel> rewards,
            CancellationToken token)
        {
            var dataModel = _roundResultsExtendedDataModelFactory.Create(rewards);
            // Checking the item count before loading means an empty reward set costs no download.
            if (dataModel.ItemsCount == 0)
            {
                return new OperationResult<ILastRoundResultsExtendedPopup>();
            }

            var result = await _createResourceCommand.ExecuteAsync<ILastRoundResultsExtendedPopup>(
                DownloadSettings.Default,
                token);

            // result.Result is only read here, so a cancelled or failed load never has a popup
            // configured.
            if (result.IsCompleted)
            {
                var popup = result.Result;
                var level = _gameSession.UserInventory.LevelInfo.Level;
                var experience = _gameSession.UserInventory.Experience;
                // The show command later attaches its XP animation to this view, so it must be set
                // here first.
                popup.LevelsProgressView = _levelProgressComponentFactory.Create(level, experience);
                popup.Title = "Last Round Results";
                var city = _cityFacadeFactory(cityId);
                popup.PostcardAssetPath = city.SmallPostcardAssetPath;
                // The issue message is shown for a normal round end and hidden when the round was
                // forfeited.
                popup.IsIssueMessageVisible = !isForfeit;
                popup.SetDataModel(dataModel);
            }

            return result;
        }
    }
}
