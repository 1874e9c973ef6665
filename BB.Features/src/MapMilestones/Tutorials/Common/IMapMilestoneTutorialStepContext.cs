/*
 * Tutorial step context that is also a tutorial scene service and adds the controller running the
 * tutorial.
 */
using BB.Controllers;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;

namespace BB.Features.MapMilestones.Tutorials.Common
{
    public interface IMapMilestoneTutorialStepContext : ITutorialStepsContext, ITutorialSceneService
    {
        ControllerBase TutorialController { get; }
    }
}
