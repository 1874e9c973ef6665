/*
 * Factory contract that creates one tutorial step run against an IMapTutorialStepsContext.
 */
using BB.App.Tutorial.Common;
using BB.Features.Tutorial.Steps;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public interface INewXpIconStepFactory
    {
        ITutorialStep<IMapTutorialStepsContext> Create();
    }
}
