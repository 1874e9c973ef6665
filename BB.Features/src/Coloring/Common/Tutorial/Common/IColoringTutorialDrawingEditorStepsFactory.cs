/*
 * Builds the drawing editor's coloring tutorial steps, one ISaveUpTutorialStep per method,
 * covering the filled areas, the tab, the painters, drawing and the closing praise.
 */
using BB.Features.SaveUpGame.Tutorial;

namespace BB.Features.Coloring.Common.Tutorial.Common
{
    internal interface IColoringTutorialDrawingEditorStepsFactory
    {
        ISaveUpTutorialStep CreateFilledAreasStep();
        ISaveUpTutorialStep CreateTabStep();
        ISaveUpTutorialStep CreateReadyToTryStep();
        ISaveUpTutorialStep CreatePaintersStep();
        ISaveUpTutorialStep CreateDrawStep();
        ISaveUpTutorialStep CreateDoingGreatStep();
    }
}
