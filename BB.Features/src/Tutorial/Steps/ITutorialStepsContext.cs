/*
 * Shared environment handed to tutorial steps. On top of the scene service, it exposes the overlay
 * and canvas scene nodes, the navigation stack, a resources bundle id and the controller, and
 * manages a single tutorial fade that can be looked up, fetched or created, and removed.
 */
using BB.Controllers;
using Monosyne.Scene.V3;

namespace BB.Features.Tutorial.Steps
{
    public interface ITutorialStepsContext : ITutorialSceneService
    {
        #region Public Properties

        ContainerNode OverlayScene { get; }

        ContainerNode CanvasScene { get; }

        NavigationStack Navigation { get; }

        string ResourcesBundleId { get; }

        ControllerBase Controller { get; }

        #endregion

        #region Public Methods

        bool TryGetFade(out TutorialFadeHolder fade);

        TutorialFadeHolder GetOrCreateFade();

        TutorialFadeHolder CreateFade();

        TutorialFadeHolder CreateFade(float fadeRate);

        void RemoveFade();

        #endregion
    }
}
