/*
 * Shows the popup announcing the player's first star in the map milestone tutorial, then marks
 * that tutorial step done. ExecuteAsync goes on only if the tutorial still allows the popup and
 * the animation collector holds star reward data. It then loads the popup resource, sets its text
 * to the name of the city from the first star entry, and awaits showing it before completing the
 * step. Loading and showing both use the controller's stop token.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.App.Map.Animations;
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.MapMilestones;
using BB.Features.MapMilestones.Popups;
using BB.Features.MapMilestones.Tutorials;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.UI.ShowingBehavior;

namespace BB.App.Map.Bingo
{
    public class ShowBingoStarGainedPopupCommand : IShowBingoStarGainedPopupCommand
    {
        private readonly IMapMilestoneTutorialFacade _mapMilestoneTutorialFacade;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IMapMilestoneResourcesPathResolver _milestoneResourcesPathResolver;
        /// <summary>
        /// Turns the star entry's CityId into a city facade, whose Name becomes the popup text.
        /// </summary>
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly IUnlockAnimationDataCollector _animationDataCollector;

        public ShowBingoStarGainedPopupCommand(
            IMapMilestoneTutorialFacade mapMilestoneTutorialFacade,
            IShowPopupCommand showPopupCommand,
            ICreateResourceCommand resourceCommand,
            IMapMilestoneResourcesPathResolver milestoneResourcesPathResolver,
            Func<int, ICityFacade> cityFacadeFactory,
            IUnlockAnimationDataCollector animationDataCollector)
        {
            _mapMilestoneTutorialFacade = mapMilestoneTutorialFacade;
            _showPopupCommand = showPopupCommand;
            _createResourceCommand = resourceCommand;
            _milestoneResourcesPathResolver = milestoneResourcesPathResolver;
            _cityFacadeFactory = cityFacadeFactory;
            _animationDataCollector = animationDataCollector;
        }

        public async Task ExecuteAsync(ControllerBase controller, IViewContext viewContext = null)
        {
            // The star-data check also ensures that the First call in SetupPopup finds a matching
            // entry instead of throwing.
            if (!_mapMilestoneTutorialFacade.CanShowFirstStarReceivedPopup ||
                !_animationDataCollector.HasAnimationData(RewardType.Stars))
            {
                return;
            }

            // An explicitly passed view context wins; otherwise the popup is shown in the
            // controller's own context.
            viewContext = viewContext ?? controller.ViewContext;
            var canPreload = _milestoneResourcesPathResolver.GetStarGainedPopupPath();
            var stopToken = controller.StopToken;
            var createResult = await _createResourceCommand.ExecuteAsync<IMapMilestoneStarGainedPopup>(canPreload, token: stopToken);

            // If resource creation did not complete, the method returns without showing the popup
            // or completing the tutorial step.
            if (!createResult.IsCompleted)
            {
                return;
            }

            // The popup is disposed when this block exits, including when showing it throws.
            using (var popup = createResult.Result)
            {
                SetupPopup(popup);
                await _showPopupCommand.ShowPopupAsync(popup, viewContext, stopToken);
                // The step is completed only after the show await, so an exception while showing
                // leaves the step not completed.
                _mapMilestoneTutorialFacade.CompleteFirstStarReceivedStep();
            }
        }

        private void SetupPopup(IMapMilestoneStarGainedPopup popup)
        {
            var data = _animationDataCollector.Data.First(d => d.RewardType == RewardType.Stars);
            var cityFacade = _cityFacadeFactory(data.CityId);
            popup.SetText(cityFacade.Name);
        }
    }
}
