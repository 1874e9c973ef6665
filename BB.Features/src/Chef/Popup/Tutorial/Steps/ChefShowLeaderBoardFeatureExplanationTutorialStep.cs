/*
 * Explains the leaderboard feature through the shared banners-panel explanation flow. It supplies
 * the step Id, the "fa_leader_board" impression name and the LeaderBoard tab, and sends the
 * leaderboard feature-area analytics event with the session id.
 */
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Chef.Popup.Main.Infrastructure.PlaceholderProviders;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;

namespace BB.Features.Chef.Popup.Tutorial.Steps
{
    internal class ChefShowLeaderBoardFeatureExplanationTutorialStep : ChefShowFeatureExplanationTutorialStepBase
    {
        private readonly ChefSession _chefSession;
        private readonly IChefAnalytics _chefAnalytics;

        public override ChefTutorialStepId Id => ChefTutorialStepId.ShowLeaderBoardFeatureExplanation;

        protected override string StepImpression => "fa_leader_board";

        protected override BannersPanelTabType FeatureType => BannersPanelTabType.LeaderBoard;

        public ChefShowLeaderBoardFeatureExplanationTutorialStep(
            IChefMainPagePlaceholderProvider mainPagePlaceholderProvider, 
            IChefTutorialImpressionCommand tutorialImpressionCommand,
            NavigationStack navigationStack,
            ChefSession chefSession,
            IChefAnalytics chefAnalytics) 
            : base(mainPagePlaceholderProvider, tutorialImpressionCommand, navigationStack)
        {
            _chefSession = chefSession;
            _chefAnalytics = chefAnalytics;
        }

        /// <summary>
        /// Called by the base class inside the panel highlight, before the "fa_leader_board"
        /// impression is recorded.
        /// </summary>
        protected override void SendAnalytics()
        {
            _chefAnalytics.SendTutorialFeatureAreaLeaderBoardShowedImpression(_chefSession.Id);
        }
    }
}
