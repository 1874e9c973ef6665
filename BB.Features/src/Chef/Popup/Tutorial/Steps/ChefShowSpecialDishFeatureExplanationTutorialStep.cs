/*
 * Configures the special-dish feature explanation step on top of
 * ChefShowFeatureExplanationTutorialStepBase, which receives the main-page placeholder provider,
 * the impression command and the navigation stack. This subclass supplies the step id, the
 * fa_special impression placement, the Slider banners-panel tab and an analytics hook that reports
 * the special-dishes impression for the current chef session.
 */
#nullable enable
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Chef.Popup.Main.Infrastructure.PlaceholderProviders;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    internal class ChefShowSpecialDishFeatureExplanationTutorialStep : ChefShowFeatureExplanationTutorialStepBase
    {
        /// <summary>
        /// Used only by SendAnalytics, together with the session id.
        /// </summary>
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _chefSession;

        public ChefShowSpecialDishFeatureExplanationTutorialStep(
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

        public override ChefTutorialStepId Id => ChefTutorialStepId.ShowSpecialDishFeatureExplanation;

        protected override string StepImpression => "fa_special";

        /// <summary>
        /// The banners panel tab that this step's feature maps to.
        /// </summary>
        protected override BannersPanelTabType FeatureType => BannersPanelTabType.Slider;


        protected override void SendAnalytics()
        {
            _chefAnalytics.SendTutorialFeatureAreaSpecialDishesShowedImpression(_chefSession.Id);
        }
    }
}
