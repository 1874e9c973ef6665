/*
 * Steps context for the FTUE map tutorial, giving steps the map and HUD scenes, the workflow
 * manager, and a way to skip the tutorial.
 */
using BB.App.Tutorial.Common;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using Monosyne.Scene.V3;

namespace BB.App.Tutorial.BingoMap.Ftue
{
    public interface IFtueMapTutorialStepsContext : ITutorialStepsContext, ITutorialSceneService
    {
        ContainerNode MapScene { get; }

        ContainerNode HudScene { get; }

        IMapTutorialWorkflowManager WorkflowManager { get; }

        void SkipFtueMapTutorial();
    }
}
