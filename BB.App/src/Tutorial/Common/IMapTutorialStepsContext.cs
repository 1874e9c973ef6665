using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using Monosyne.Scene.V3;

namespace BB.App.Tutorial.Common
{
    /// <summary>
    /// Context for each tutorial in BingoMap. Every tutorial step has an action on <see cref="SharedScene"/>.
    /// </summary>
    public interface IMapTutorialStepsContext : ITutorialStepsContext, ITutorialSceneService
    {
        /// <summary>
        /// The scene that every tutorial step acts on.
        /// </summary>
        ContainerNode SharedScene { get; }

        /// <summary>
        /// The map tutorials' shared state: game start and end, scrolling, HUD and postcards.
        /// </summary>
        IMapTutorialWorkflowManager WorkflowManager { get; }
    }
}
