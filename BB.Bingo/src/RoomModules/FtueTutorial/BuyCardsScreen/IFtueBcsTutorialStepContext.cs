/*
 * Context shared by these tutorial steps: it tracks whether only one card was bought, returns a
 * step config by step id and can skip this tutorial.
 */
using BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen.Steps;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;

namespace BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen
{
    internal interface IFtueBcsTutorialStepContext : ITutorialStepsContext, ITutorialSceneService
    {
        bool IsOnlyOneCardBought { get; set; }
        FtueBcsStepConfig GetStepConfig(TutorialStepId id);
        void SkipFtueBcsTutorial();
    }
}
