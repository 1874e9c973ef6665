/*
 * Lets a controller serve as its own feature context. Injecting a feature passes it alone to the
 * triggering system, with this controller as the host. Continue, Interrupt and
 * InterruptAndContinueWithTask all end the controller with an empty result. Each instance starts
 * with a fresh binding context. The view context and stop token are taken from the base
 * controller. The lifecycle hooks and action callbacks do nothing.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Triggering;
using Core;
using Monosyne;

namespace BB.Features.FeaturedSystem
{
    public class StandaloneFeatureController : ControllerWithResultBase, IFeatureContext
    {
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;

        public StandaloneFeatureController(IFeatureContextModel contextModel, IFeaturedTriggeringSystem featuredTriggeringSystem)
        {
            ContextModel = contextModel;
            _featuredTriggeringSystem = featuredTriggeringSystem;

            BindingContext = new ComponentsBindingContext();
        }

        public IComponentsBindingContext BindingContext { get; set; }

        public ControllerBase Controller => this;
        public ControllerBase SourceController => Parent;

        public IFeatureContextModel ContextModel { get; }

        /// <summary>
        /// Fire-and-forget form of InjectAsync: the caller cannot await it or observe when it
        /// finishes.
        /// </summary>
        public async void Inject(FeatureModel feature, bool preserve)
        {
            await InjectAsync(feature, preserve);
        }

        public Task InjectAsync(FeatureModel feature, bool preserve)
        {
            // The single feature is wrapped in a one-element array, and this controller is passed
            // as the host that the trigger runs under.
            return _featuredTriggeringSystem.TriggerAsync(new[] { feature }, Controller, null);
        }

        public void Continue()
        {
            Complete(Unit.Nothing);
        }

        public void Interrupt()
        {
            Complete(Unit.Nothing);
        }

        public void InterruptAndContinueWithTask(Func<Task> continuationTaskFunc)
        {
            // The continuation is started but not awaited, so it may still be running after the
            // controller has completed.
            InterruptWithPostTaskInternal(continuationTaskFunc);
            Complete(Unit.Nothing);
        }

        public void OnActionHandlingStarting(ActionModel action)
        {
            // left blank
        }

        public void OnActionResult(ActionModel action, IOperationResult result)
        {
            // left blank
        }
        
        IViewContext IFeatureContext.ViewContext => ViewContext;

        System.Threading.CancellationToken IFeatureContext.StopToken => StopToken;

        protected override void OnInitialize()
        {
            // left blank
        }

        protected override void OnStart()
        {
            // left blank
        }

        protected override void OnStop()
        {
            // left blank
        }

        protected override void OnDispose()
        {
            // left blank
        }
        
        /// <summary>
        /// Returns to the caller at the first incomplete await inside the continuation; the rest of
        /// the continuation runs later.
        /// </summary>
        private static async void InterruptWithPostTaskInternal(Func<Task> postTaskFunc)
        {
            await postTaskFunc();
        }
    }
}
