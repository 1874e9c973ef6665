/*
 * Explains the garden feature through the shared banners-panel explanation flow. It supplies the
 * step Id, the "fa_garden" impression name and the Garden tab, and sends the garden feature-area
 * analytics event with the session id.
 */
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Chef.Popup.Main.Infrastructure.PlaceholderProviders;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    internal class ChefShowGardenFeatureExplanationTutorialStep : ChefShowFeatureExplanationTutorialStepBase
    {
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _chefSession;

        public override ChefTutorialStepId Id => ChefTutorialStepId.ShowGardenFeatureExplanation;

        protected override string StepImpression => "fa_garden";

        protected override BannersPanelTabType FeatureType => BannersPanelTabType.Garden;

        public ChefShowGardenFeatureExplanationTutorialStep(
            IChefMainPagePlaceholderProvider mainPagePlaceholderProvider, 
            IChefTutorialImpressionCommand tutorialImpressionCommand,
            NavigationStack navigationStack,
            IChefAnalytics chefAnalytics,
            ChefSession chefSession) 
            : base(mainPagePlaceholderProvider, tutorialImpressionCommand, navigationStack)
        {
            _chefAnalytics = chefAnalytics;
            _chefSession = chefSession;
        }

        /// <summary>
        /// Called by the base class inside the panel highlight, before the "fa_garden" impression
        /// is recorded.
        /// </summary>
        protected override void SendAnalytics()
        {
            _chefAnalytics.SendTutorialFeatureAreaGardenShowedImpression(_chefSession.Id);
        }
    }
}
