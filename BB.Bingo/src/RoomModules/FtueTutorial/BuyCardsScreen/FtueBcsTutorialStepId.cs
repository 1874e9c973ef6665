using BB.Features.Tutorial.Steps;

namespace BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen
{
    /// <summary>
    /// The buy cards screen tutorial's step ids, in the order of its steps.
    /// </summary>
    internal static class FtueBcsTutorialStepId
    {
        public const TutorialStepId ChooseCards = TutorialStepId.FtueBcsChooseCardsStep;
        public const TutorialStepId ProcessCardsBought = TutorialStepId.FtueBcsProcessCardsBoughtStep;
        public const TutorialStepId RoundAboutToStart = TutorialStepId.FtueBcsRoundAboutToStartStep;
    }
}
