/*
 * Creates the five Blast tutorial steps as ISaveUpTutorialStep objects: welcome, extra pick, round
 * rewards, event rewards and ready-to-go.
 */
using BB.Features.SaveUpGame.Tutorial;

namespace BB.Features.Blast.Common.Tutorial.Common
{
    internal interface IBlastTutorialStepsFactory
    {
        ISaveUpTutorialStep CreateWelcomeStep();
        ISaveUpTutorialStep CreateExtraPickStep();
        ISaveUpTutorialStep CreateRoundRewardsStep();
        ISaveUpTutorialStep CreateEventRewardsStep();
        ISaveUpTutorialStep CreateReadyToGoStep();
    }
}
