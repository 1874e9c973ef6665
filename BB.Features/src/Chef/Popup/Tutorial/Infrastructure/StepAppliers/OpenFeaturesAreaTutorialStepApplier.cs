/*
 * Maps the six feature-area tutorial steps to a banners-panel tab. It stores that tab on the
 * session and reports Main as the page to show. Any other step returns false with Undefined and
 * leaves the session unchanged. Unlike OpenFeaturesAreaTutorialStepInitializer, it neither
 * navigates nor waits for the page; the two hold the same step-to-tab mapping.
 */
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Main.BannersPanel;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.StepAppliers
{
    internal class OpenFeaturesAreaTutorialStepApplier : IChefTutorialStepApplier
    {
        private readonly ChefSession _chefSession;

        public OpenFeaturesAreaTutorialStepApplier(ChefSession chefSession)
        {
            _chefSession = chefSession;
        }

        public bool TryApply(ChefTutorialStepId step, out ChefPage page)
        {
            // Every branch that does not return assigns this, so it is always set by the time it
            // is stored.
            BannersPanelTabType tabType;
            
            switch (step)
            {
                // Example: ShowSpecialDishFeatureExplanation selects the Slider tab, stores it and
                // gives page Main.
                case ChefTutorialStepId.ShowFeaturesAreaExplanation:
                case ChefTutorialStepId.ShowSpecialDishFeatureExplanation:
                    tabType = BannersPanelTabType.Slider;
                    break;
                
                case ChefTutorialStepId.ShowFeaturesAreaShortExplanation:
                case ChefTutorialStepId.ShowLeaderBoardFeatureExplanation:
                    tabType = BannersPanelTabType.LeaderBoard;
                    break;
                
                case ChefTutorialStepId.ShowGardenFeatureExplanation:
                    tabType = BannersPanelTabType.Garden;
                    break;
                
                case ChefTutorialStepId.ShowMissionsFeatureExplanation:
                    tabType = BannersPanelTabType.Mission;
                    break;
                
                // Returns before the session is touched.
                default:
                    page = ChefPage.Undefined;
                    return false;
            }

            // Stored on the session before the Main page is reported, so it is already in place
            // when the caller shows that page.
            _chefSession.CurrentFeatureAreaTabType = tabType;
            page = ChefPage.Main;
            
            return true;
        }
    }
}
