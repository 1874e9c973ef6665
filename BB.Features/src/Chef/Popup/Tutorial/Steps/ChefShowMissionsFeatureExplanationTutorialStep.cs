/*
 * Explains the missions feature through the shared banners-panel explanation flow. It supplies the
 * step Id, the "fa_mission" impression name and the Mission tab, and sends the missions
 * feature-area analytics event with the session id.
 */
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Chef.Popup.Main.Infrastructure.PlaceholderProviders;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    internal class ChefShowMissionsFeatureExplanationTutorialStep : ChefShowFeatureExplanationTutorialStepBase
    {
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _chefSession;

        public override ChefTutorialStepId Id => ChefTutorialStepId.ShowMissionsFeatureExplanation;

        protected override string StepImpression => "fa_mission";

        protected override BannersPanelTabType FeatureType => BannersPanelTabType.Mission;

        public ChefShowMissionsFeatureExplanationTutorialStep(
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
        /// Called by the base class inside the panel highlight, before the "fa_mission" impression
        /// is recorded.
        /// </summary>
        protected override void SendAnalytics()
        {
            _chefAnalytics.SendTutorialFeatureAreaMissionsShowedImpression(_chefSession.Id);
        }
    }
}
