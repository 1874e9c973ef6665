/*
 * Creates the studio part of the coloring tutorial as ISaveUpTutorialStep objects, one method per
 * step, from the welcome through preview and rewards to the editor button.
 */
using BB.Features.SaveUpGame.Tutorial;

namespace BB.Features.Coloring.Common.Tutorial.Common
{
    internal interface IColoringTutorialStudioStepsFactory
    {
        ISaveUpTutorialStep CreateWelcomeStep();
        ISaveUpTutorialStep CreateDrawingPreviewStep();
        ISaveUpTutorialStep CreateDrawingRewardsStep();
        ISaveUpTutorialStep CreateAlbumRewardsStep();
        ISaveUpTutorialStep CreateGoToEditorStep();
    }
}
