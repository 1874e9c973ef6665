/*
 * Feature context for a feature run on its own under a controller: view context and stop token
 * come from that controller, and the source controller is its parent. Injected features go
 * straight to the triggering system. The flow controls do nothing beyond running a continuation,
 * and action start and result calls are re-raised as events with the context model attached.
 */
namespace BB.Features.FeaturedSystem{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.FeaturedSystem.Actions.Model;
    using BB.Features.FeaturedSystem.Features;
    using BB.Features.FeaturedSystem.Features.Content.Binding;
    using BB.Features.FeaturedSystem.Features.Model;
    using BB.Features.FeaturedSystem.Triggering;
    using Core;
    using Monosyne;

    public class StandaloneFeatureContext : IFeatureContext, IFeatureActionResultProducer
    {
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;

        public StandaloneFeatureContext(
            ControllerBase controller,
            IFeatureContextModel contextModel,
            IFeaturedTriggeringSystem featuredTriggeringSystem)
        {
            this.Controller = controller;
            this.ContextModel = contextModel;
            this._featuredTriggeringSystem = featuredTriggeringSystem;
            // Each context starts with its own empty binding context, which can be replaced
            // through the setter.
            this.BindingContext = new ComponentsBindingContext();
        }

        public IViewContext ViewContext => this.Controller.ViewContext;
        public ControllerBase SourceController => this.Controller.Parent;
        public CancellationToken StopToken => this.Controller.StopToken;

        public ControllerBase Controller { get; }

        public IFeatureContextModel ContextModel { get; }

        public IComponentsBindingContext BindingContext { get; set; }
        /// <summary>
        /// Both events start with an empty delegate so they can be raised without a null check.
        /// </summary>
        public event Action<ActionModel> FeatureActionStarting = delegate { };

        public event Action<IFeatureContextModel, ActionModel, IOperationResult> FeatureActionResult = delegate { };

        /// <summary>
        /// Fire-and-forget wrapper; the caller gets no task to wait on.
        /// </summary>
        public async void Inject(FeatureModel feature, bool preserve)
        {
            await this.InjectAsync(feature, preserve);
        }

        public Task InjectAsync(FeatureModel feature, bool preserve)
        {
            // The single feature is wrapped in a one-element array for the triggering system.
            return this._featuredTriggeringSystem.TriggerAsync(new[] { feature }, this.Controller);
        }

        public void Continue()
        {
        }

        public void Interrupt()
        {
        }

        /// <summary>
        /// Nothing is interrupted here; the continuation is started and awaited without a task
        /// being returned to the caller.
        /// </summary>
        public async void InterruptAndContinueWithTask(Func<Task> continuationTaskFunc)
        {
            await continuationTaskFunc();
        }

        public void OnActionResult(ActionModel action, IOperationResult result)
        {
            // Passes ContextModel so subscribers know which feature the result belongs to.
            this.FeatureActionResult(this.ContextModel, action, result);
        }

        public void OnActionHandlingStarting(ActionModel action)
        {
            this.FeatureActionStarting(action);
        }
    }
}
