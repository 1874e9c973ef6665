/*
 * A feature controller for video features. It opens the video popup scene while its view is shown
 * and lets a safe-close request from game behavior move the feature on. It subscribes to
 * SafeCloseRequested once decoration is done, unsubscribes on stop, and reacts to a request by
 * calling the base controller's Continue.
 */
namespace BB.Features.Video
{
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.Commands;
    using BB.Features.FeaturedSystem;
    using BB.Features.FeaturedSystem.Controller;
    using BB.Features.FeaturedSystem.Features.Content;
    using BB.Features.FeaturedSystem.Features.Content.Binding;
    using BB.Features.GameBehavior;
    using BB.Features.Utils;
    using BB.ScreenTracking;

    public class VideoFeatureController : GenericFeatureController
    {
        private readonly IGameBehaviorEventsProducer _gameBehaviorEventsProducer;
        private readonly ISceneHolder _sceneHolder;

        public VideoFeatureController(FeatureControllerParameters parameters, IComponentsBinder binder,
            IFeaturedViewProvider viewProvider, IShowPopupCommand showPopupCommand,
            IFeatureWorkflowProcessor featureWorkflowProcessor, IScreenTracker screenTracker,
            IActionsBinder actionsBinder, IGameBehaviorEventsProducer gameBehaviorEventsProducer,
            System.Func<FeatureErrorContext, IFeatureBindingErrorHandler> bindingErrorHandlerFactory,
            ISceneHolder sceneHolder) :
            base(parameters, binder, viewProvider, showPopupCommand, featureWorkflowProcessor, screenTracker,
                actionsBinder, bindingErrorHandlerFactory)
        {
            _gameBehaviorEventsProducer = gameBehaviorEventsProducer;
            _sceneHolder = sceneHolder;
        }

        protected override async Task ShowViewAsync()
        {
            // The scene handle is disposed when the base view task ends, whether it completes or
            // throws, so the popup scene is open only while the view is being shown.
            using (_sceneHolder.OpenFeature(FeatureSceneType.VideoPopup))
            {
                await base.ShowViewAsync();
            }
        }

        protected override void OnDecorated(IComponentsBindingContext bindingContext)
        {
            base.OnDecorated(bindingContext);

            // The handler is attached after base decoration, and OnStop holds the matching
            // removal.
            _gameBehaviorEventsProducer.SafeCloseRequested += OnSafeCloseRequested;
        }

        protected override void OnStop()
        {
            base.OnStop();

            // Without this, the producer would keep calling Continue on a controller that has
            // already stopped.
            _gameBehaviorEventsProducer.SafeCloseRequested -= OnSafeCloseRequested;
        }

        private void OnSafeCloseRequested()
        {
            // This forwards a safe-close request to the base controller's Continue step.
            Continue();
        }
    }
}
