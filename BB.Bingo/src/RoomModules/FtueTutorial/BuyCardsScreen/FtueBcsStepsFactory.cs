/*
 * Supplies the buy-cards-screen tutorial with its ordered step sequence: choose cards, process the
 * bought cards, then round about to start. Every step gets GetBcsTooltipName to turn a tooltip id
 * into a tooltip name. The round-about-to-start step is wired with impression and click callbacks
 * that forward to the injected analytics service.
 */
using System;
using BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen.Steps;
using BB.Features.Ftue.Analytics;
using BB.Features.Tutorial.Steps;

namespace BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen
{
    internal partial class FtueBcsStepsFactory : AbstractTutorialStepsFactory<IFtueBcsTutorialStepContext>
    {
        private const int FingerTooltipIndex = 6;
        private readonly IFtueAnalytics _analytics;

        public FtueBcsStepsFactory(ITutorialStepsRepository repository, IFtueAnalytics analytics) : base(repository)
        {
            _analytics = analytics;
        }

        /// <summary>
        /// The array order is the run order of the steps. Each entry is a factory, so a step object
        /// is built only when its delegate is called.
        /// </summary>
        protected override Func<ITutorialStep<IFtueBcsTutorialStepContext>>[] GetSteps() =>
            new Func<ITutorialStep<IFtueBcsTutorialStepContext>>[]
            {
                ChooseCardsStep,
                () => new FtueBcsProcessCardsBoughtStep(FtueBcsTutorialStepId.ProcessCardsBought,
                    GetBcsTooltipName),
                RoundAboutToStartStep
            };

        /// <summary>
        /// For example, tooltip id 3 gives "bcs_tutorial3".
        /// </summary>
        private static string GetBcsTooltipName(int tooltipId) => $"bcs_tutorial{tooltipId}";

        /// <summary>
        /// Forwards the number of cards picked to analytics as a pick-cards click.
        /// </summary>
        private void RegisterClick(int cardsCount)
        {
            _analytics.SendPickCardsClick(cardsCount);
        }

        private void RegisterImpression()
        {
            _analytics.SendPickCardsImpression();
        }


        /// <summary>
        /// The first callback reports the step being shown and the second reports the player's
        /// click on it.
        /// </summary>
        private ITutorialStep<IFtueBcsTutorialStepContext> RoundAboutToStartStep() =>
            new FtueBcsStep(FtueBcsTutorialStepId.RoundAboutToStart, GetBcsTooltipName)
                .WithAnalyticsAction(RegisterRoundAboutToStartImpression, RegisterRoundAboutToStartClick);

        private void RegisterRoundAboutToStartImpression()
        {
            _analytics.SendRoundAboutToStartImpression();
        }

        private void RegisterRoundAboutToStartClick()
        {
            _analytics.SendRoundAboutToStartClick();
        }
    }
}
