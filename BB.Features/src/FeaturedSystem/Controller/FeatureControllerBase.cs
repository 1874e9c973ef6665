/*
 * Runs one featured-system feature as a controller that finishes with a FeatureControllerResult.
 * OnStart asks the subclass to prepare its view and cancels if that fails. Otherwise it records
 * the screen, optionally reports an impression, and shows the view. DecorateAsync binds the
 * feature's rendering model onto a content view and wires the view's actions back to this
 * controller, which serves as their IFeatureContext. Continue, Close, Inject and the two interrupt
 * methods each end the controller by completing it with a different result type.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.ScreenTracking;
using Core;
using Core.Utils;

namespace BB.Features.FeaturedSystem.Controller
{
    /// <summary>
    /// Represents the mechanism which control featured system feature showing and  behavior itself.
    /// Controller life-cycle events flow: Load*(when loaded) -> Start -> [User interaction] -> Stop(if necessary) |-> Dispose.
    /// </summary>
    public abstract class FeatureControllerBase : ControllerWithResultBase<FeatureControllerResult>, IFeatureContext
    {
        private static readonly XLog.Logger Log = FeaturedSystemFeature.GetLogger(nameof(FeatureControllerBase));
        private readonly IComponentsBinder _binder;
        private readonly IFeatureWorkflowProcessor _featureWorkflowProcessor;
        private readonly IScreenTracker _screenTracker;
        private readonly IActionsBinder _actionsBinder;
        private readonly Func<FeatureErrorContext, IFeatureBindingErrorHandler> _bindingErrorHandlerFactory;
        private readonly FeatureControllerParameters _parameters;

        protected FeatureControllerBase(
            FeatureControllerParameters parameters,
            IComponentsBinder binder,
            IFeatureWorkflowProcessor featureWorkflowProcessor,
            IScreenTracker screenTracker,
            IActionsBinder actionsBinder,
            Func<FeatureErrorContext, IFeatureBindingErrorHandler> bindingErrorHandlerFactory)
        {
            Feature = parameters.Feature;

            _parameters = parameters;
            _binder = binder;
            _featureWorkflowProcessor = featureWorkflowProcessor;
            _screenTracker = screenTracker;
            _actionsBinder = actionsBinder;
            _bindingErrorHandlerFactory = bindingErrorHandlerFactory;
        }
        
        public FeatureModel Feature { get; }

        public IFeatureContextModel ContextModel => Feature;

        /// <summary>
        /// Null until a bind succeeds. DecorateAsync sets it here, and other code can set it
        /// through the public setter, as CreateFeaturedSystemViewCommand does.
        /// </summary>
        public IComponentsBindingContext BindingContext { get; set; }
        
        /// <summary>
        /// These explicit members forward the base controller's view context and stop token, so
        /// IFeatureContext users see the same values.
        /// </summary>
        IViewContext IFeatureContext.ViewContext => base.ViewContext;
        CancellationToken IFeatureContext.StopToken => base.StopToken;

        protected abstract Task<bool> PrepareViewToShowAsync();

        protected abstract Task ShowViewAsync();

        protected abstract IContentView GetView();
        
        /// <summary>
        /// Because this is async void, the base start call returns at the first await and the
        /// remaining steps continue later. A false result from preparation cancels the controller
        /// and skips tracking, the impression and showing. Tracking runs after preparation so that
        /// GetView has a view to return.
        /// </summary>
        protected sealed override async void OnStart()
        {
            if (!await PrepareViewToShowAsync())
            {
                Cancel();
                return;
            }

            TrackScreen();
            if (_parameters.ShouldProcessImpression)
            {
                _featureWorkflowProcessor.ProcessImpression(Feature.ImpressionModel);
            }

            await ShowViewAsync();
        }

        public void Inject(FeatureModel feature, bool preserve)
        {
            // Closed is false here; the given feature and preserve flag travel to whoever reads
            // the result.
            Complete(new FeatureControllerInjectResult(feature, preserve));
        }

        public Task InjectAsync(FeatureModel feature, bool preserve)
        {
            // Completes synchronously, so the returned task has already finished.
            Inject(feature, preserve);
            return TaskUtils.CompletedTask;
        }

        public virtual void Continue()
        {
            Complete(new FeatureControllerResult(closed: false));
        }

        public void Close()
        {
            // The subclass hook runs first. The workflow processor then records the close with the
            // feature's unique id and instrumentation model. Only after that is the result
            // completed with Closed set to true.
            OnClose();
            _featureWorkflowProcessor.ProcessClose(Feature.UniqueId, Feature.InstrumentationModel);
            Complete(new FeatureControllerResult(closed: true));
        }

        protected virtual void OnClose()
        {
        }

        public void Interrupt()
        {
            // Equivalent to interrupting with a continuation that does nothing and has already
            // completed.
            InterruptAndContinueWithTask(() => Task.CompletedTask);
        }

        public void InterruptAndContinueWithTask(Func<Task> continuationTaskFunc)
        {
            Complete(new FeatureControllerInterruptResult(continuationTaskFunc));
        }

        public virtual void OnActionHandlingStarting(ActionModel action)
        {
        }

        public virtual void OnActionResult(ActionModel action, IOperationResult result)
        {
        }

        protected async Task DecorateAsync(IContentView contentView, CancellationToken token)
        {
            // If a stop was requested before binding, all work is skipped and BindingContext is
            // left unchanged.
            if (token.IsCancellationRequested)
            {
                return;
            }

            // Custom handlers and the server-notification flag come from the controller
            // parameters. CreateFeaturedSystemViewCommand passes false to this constructor and
            // sets neither.
            var param = new FeatureComponentsBinderParameters(true)
            {
                CustomHandlers = _parameters.CustomHandlers,
                EnableActionServerNotification = _parameters.EnableActionServerNotification
            };
            var errorHandler = _bindingErrorHandlerFactory.Invoke(new FeatureErrorContext(Feature));
            var bindOperation = await _binder.BindAsync(Feature.RenderingModel, contentView, errorHandler,
                param.ViewFacadeParameters, token);
            // A stop during the bind drops the result without logging or cancelling.
            if (token.IsCancellationRequested)
            {
                return;
            }

            // On success the context is stored first, then actions are bound with this controller
            // as their context, then subclasses get OnDecorated. Any other outcome logs the
            // feature id and cancels.
            if (bindOperation.IsCompleted)
            {
                BindingContext = bindOperation.Result;
                _actionsBinder.BindWithFeatureContext(param, this);
                OnDecorated(bindOperation.Result);
            }
            else
            {
                Log.Error($"Failed to decorate feature id={Feature.Id}");
                Cancel();
            }
        }

        protected virtual void OnDecorated(IComponentsBindingContext bindingContext)
        {
        }

        public ControllerBase Controller => this;
        public ControllerBase SourceController => Parent;

        /// <summary>
        /// The name joins id and title; for example, id 42 titled Sale gives "42: Sale".
        /// </summary>
        protected virtual void TrackScreen()
        {
            TrackScreen($"{Feature.Id}: {Feature.Title}");
        }

        protected void TrackScreen(string screenName)
        {
            var contentView = GetView();
            // When there is no view yet, no screen is recorded.
            if (contentView != null)
            {
                _screenTracker.AddScreen(contentView, screenName);
            }
        }
    }
}
