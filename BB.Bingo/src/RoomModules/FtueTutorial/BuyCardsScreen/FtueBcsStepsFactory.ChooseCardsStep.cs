using BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen.Steps;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;

namespace BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen
{
    internal partial class FtueBcsStepsFactory
    {
        /// <summary>
        /// The first step: the finger tooltip points at the bundles, and the pick cards events
        /// (impression, the bought count, close) go to analytics.
        /// </summary>
        private ITutorialStep<IFtueBcsTutorialStepContext> ChooseCardsStep() =>
            new FtueBcsChooseCardsStep(FtueBcsTutorialStepId.ChooseCards, GetBcsTooltipName,
                    new TooltipParams(FingerTooltipIndex))
                .WithAnalyticsAction(RegisterImpression, RegisterClick, _analytics.SendPickCardsClose);
    }
}
