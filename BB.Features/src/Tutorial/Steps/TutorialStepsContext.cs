/*
 * Adapts a TutorialControllerBase to the ITutorialStepsContext and ITutorialSceneService
 * interfaces that tutorial steps receive. Each property is read from the controller on each
 * access, so steps always see its current scenes, navigation stack and bundle id. The static
 * extension turns a bare object name into a bundle-qualified path and hands it to CreateScene.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Tutorial.Steps
{
    /// <summary>
    /// Exposes the tutorial controller's scenes, navigation, popups and fade to steps by forwarding
    /// every member.
    /// </summary>
    public class TutorialStepsContext<TContext> : ITutorialStepsContext, ITutorialSceneService
        where TContext : ITutorialStepsContext
    {
        private readonly TutorialControllerBase<TContext> _tutorialController;

        /// <summary>
        /// The controller is not null-checked here, so a null controller only fails when a member
        /// is first used.
        /// </summary>
        public TutorialStepsContext(TutorialControllerBase<TContext> tutorialController)
        {
            _tutorialController = tutorialController;
        }

        public ContainerNode OverlayScene => _tutorialController.OverlayScene;

        public ContainerNode CanvasScene => _tutorialController.CanvasScene;

        public NavigationStack Navigation => _tutorialController.Navigation;

        public string ResourcesBundleId => _tutorialController.ResourcesBundleId;

        public ControllerBase Controller => _tutorialController.Controller;

        /// <summary>
        /// A null path is passed through as it is; the controller's CreateScene decides what it
        /// means.
        /// </summary>
        public T CreateScene<T>(string path = null) where T : IContentView => _tutorialController.CreateScene<T>(path);

        /// <summary>
        /// TResult here is the popup's result type and is unrelated to the class's TContext
        /// parameter.
        /// </summary>
        public Task<OperationResult<TResult>> ShowPopupAsync<TView, TResult>(bool useFade, string path = null)
            where TView : IContentViewWithResult<TResult>
            => _tutorialController.ShowPopupAsync<TView, TResult>(useFade, path);

        public bool TryGetFade(out TutorialFadeHolder fade) => _tutorialController.TryGetFade(out fade);

        public TutorialFadeHolder GetOrCreateFade() => _tutorialController.GetOrCreateFade();

        public TutorialFadeHolder CreateFade() => _tutorialController.CreateFade();

        public TutorialFadeHolder CreateFade(float fadeRate) => _tutorialController.CreateFade(fadeRate);

        public void RemoveFade() => _tutorialController.RemoveFade();
    }

    public static class TutorialStepsContextExtensions
    {
        /// <summary>
        /// The view path is built as bundle/objectName.object. The cast requires the context to
        /// also implement ITutorialSceneService.
        /// </summary>
        public static TView CreateView<TView>(this ITutorialStepsContext context, string objectName)
            where TView : IContentView
        {
            // For example, bundle id "tutorial" and object name "arrow" give
            // "tutorial/arrow.object", the same format CreateTooltip in the focus steps builds.
            return context.CreateScene<TView>(context.ResourcesBundleId + "/" + objectName +
                                                                        ".object");
        }
    }
}
