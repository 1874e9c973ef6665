/*
 * Builds the six level tutorial steps (welcome, slots, zoom, timer, hints and move on), each as an
 * ISaveUpTutorialStep.
 */
namespace BB.Features.HiddenObjects.Tutorial.Common
{
    using BB.Features.SaveUpGame.Tutorial;

    internal interface IHiddenObjectsTutorialLevelStepsFactory
    {
        ISaveUpTutorialStep CreateWelcomeStep();

        ISaveUpTutorialStep CreateSlotsStep();

        ISaveUpTutorialStep CreateZoomStep();

        ISaveUpTutorialStep CreateTimerStep();

        ISaveUpTutorialStep CreateHintsStep();

        ISaveUpTutorialStep CreateMoveOnStep();
    }
}
