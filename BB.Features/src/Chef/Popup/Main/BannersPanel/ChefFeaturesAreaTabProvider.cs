/*
 * Decides which banners-panel tab to show. A tab type already stored on the session wins.
 * Otherwise fixed priorities apply, with Mission as the default, based on tutorial, special dish,
 * leaderboard, mission and garden state.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Tutorial;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using System;

namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    internal class ChefFeaturesAreaTabProvider : IChefFeaturesAreaTabProvider
    {
        /// <summary>
        /// The tutorial counts as pending while its current step is anything other than None.
        /// </summary>
        private bool TutorialHasSteps => _chefTutorialStepsHolder.CurrentStep != ChefTutorialStepId.None;
        private readonly ChefSession _chefSession;
        private readonly IChefTutorialStepsHolder _chefTutorialStepsHolder;
        /// <summary>
        /// Window before the next watering in which the garden tab is already preferred.
        /// </summary>
        private readonly TimeSpan _wateringCoolOffToOpenGardenTab = TimeSpan.FromMinutes(5);

        public ChefFeaturesAreaTabProvider(
            ChefSession chefSession,
            IChefTutorialStepsHolder chefTutorialStepsHolder
        )
        {
            _chefSession                    = chefSession;
            _chefTutorialStepsHolder        = chefTutorialStepsHolder;
        }

        public BannersPanelTabType GetCurrentTabType()
        {
            // None on the session means no tab was chosen, so the priority rules below decide.
            return _chefSession.CurrentFeatureAreaTabType == BannersPanelTabType.None
                ? GetCurrentTabTypeInternal()
                : _chefSession.CurrentFeatureAreaTabType;
        }

        private BannersPanelTabType GetCurrentTabTypeInternal()
        {
            // A pending tutorial step or the basket chase tooltip takes precedence over every
            // other tab.
            if (TutorialHasSteps || _chefSession.Mission.Tooltips.ShouldShowBasketChaseTooltip)
            {
                return BannersPanelTabType.Mission;
            }

            if (_chefSession.Restaurant.IsSpecialDishAvailable)
            {
                return BannersPanelTabType.Slider;
            }

            if (_chefSession.ShouldShowLeaderBoardFeatureAreaTab)
            {
                return BannersPanelTabType.LeaderBoard;
            }

            if (_chefSession.Mission.State == ChefMissionState.Completed)
            {
                return BannersPanelTabType.Mission;
            }

            var gardenStatus = _chefSession.GardenStatus;
            // Example: the next watering is 3 minutes away; 3 minutes is less than the 5-minute
            // window, so Garden is chosen. A watering time already in the past gives a negative
            // difference and also qualifies.
            if (gardenStatus.IsReadyForCollecting ||
                gardenStatus.IsReadyForWatering ||
                gardenStatus.NextWateringTime - Time.Now < _wateringCoolOffToOpenGardenTab ||
                _chefSession.GardenWatering.Promo.IsActive)
            {
                return BannersPanelTabType.Garden;
            }

            return BannersPanelTabType.Mission;
        }
    }
}
