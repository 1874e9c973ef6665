/*
 * Runs the chef tutorial as a child controller that plays steps one after another until none
 * remain, one fails, or the controller is stopped. OnInitialize and OnStart fill the shared
 * tutorial context through its initializer before any step runs. That covers this controller, the
 * view context, the overlay, a dedicated render node holding a fade node, and the fade animator,
 * which steps then read through IChefTutorialContext. Each step is prepared by the first
 * initializer that accepts it, the screen fades in, then the step runs. Afterwards the session is
 * marked as having finished the tutorial and TutorialCompleted is raised; OnStop and OnDispose
 * tear down nodes, overlay and notification suppression.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.Chef.Popup.Tutorial.Infrastructure.StepInitializers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.InGameNotifications;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using Core.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Animations;
using Monosyne.Scene.V3.Models;
using BB.Features.Chef.Common.ErrorContext;

namespace BB.Features.Chef.Popup.Tutorial
{
    [UsedImplicitly]
    internal class ChefTutorialController : ControllerWithResultBase
    {
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IChefTutorialContext _context;
        private readonly IChefTutorialContextInitializer _contextInitializer;
        private readonly IChefTutorialOverlayFactory _overlayFactory;
        private readonly IChefTutorialStepsHolder _stepsHolder;
        private readonly IChefTutorialStepsProvider _stepsProvider;
        private readonly NavigationStack _navigationStack;
        private readonly INotificationService _notificationService;
        /// <summary>
        /// Takes the fade node, a frame pulse and the starting fade amount; OnStart passes 0 so the
        /// tutorial begins with no fade.
        /// </summary>
        private readonly Func<FadeNode, IFramePulse, float, ITutorialFadeAnimator> _fadeAnimatorFactory;
        /// <summary>
        /// Tried in array order; the first initializer that returns true for a step ends the
        /// search.
        /// </summary>
        private readonly IChefTutorialStepInitializer[] _chefTutorialStepInitializers;
        private readonly IErrorHandler _errorHandler;
        private readonly IChefNavigationService _navigationService;
        private readonly ChefSession _chefSession;

        private ITutorialFadeAnimator _fadeAnimator;
        /// <summary>
        /// Registered on the navigation stack while the tutorial runs; its action does nothing
        /// except report CancelResult.Success.
        /// </summary>
        private ICancallable _cancellable;
        /// <summary>
        /// Holds the Bsn notification suppression, released in OnStop.
        /// </summary>
        private IDisposable _bsnNotificationsDisposable;

        public ChefTutorialController(
            ChefEventAggregator eventAggregator,
            IChefTutorialContext context,
            IChefTutorialContextInitializer contextInitializer,
            IChefTutorialOverlayFactory overlayFactory,
            IChefTutorialStepsHolder stepsHolder,
            IChefTutorialStepsProvider stepsProvider,
            NavigationStack navigationStack,
            INotificationService notificationService,
            Func<FadeNode, IFramePulse, float, ITutorialFadeAnimator> fadeAnimatorFactory,
            IChefTutorialStepInitializer[] chefTutorialStepInitializers,
            IErrorHandler errorHandler,
            IChefNavigationService navigationService,
            ChefSession chefSession)
        {
            _eventAggregator = eventAggregator;
            _context = context;
            _contextInitializer = contextInitializer;
            _overlayFactory = overlayFactory;
            _stepsHolder = stepsHolder;
            _stepsProvider = stepsProvider;
            _navigationStack = navigationStack;
            _notificationService = notificationService;
            _fadeAnimatorFactory = fadeAnimatorFactory;
            _chefTutorialStepInitializers = chefTutorialStepInitializers;
            _errorHandler = errorHandler;
            _navigationService = navigationService;
            _chefSession = chefSession;
        }

        protected override void OnInitialize()
        {
            _cancellable = new ActionCancellable(() => CancelResult.Success, "Chef Tutorial");
            
            // Controller, view context and overlay are set here so they exist before OnStart
            // builds the render and fade parts; the overlay is created once per controller and
            // disposed in OnDispose.
            _contextInitializer.Controller = this;
            _contextInitializer.ViewContext = ViewContext;
            _contextInitializer.Overlay = _overlayFactory.Create();
        }

        /// <summary>
        /// async void: OnStart returns at the first await, and the lines after ShowTutorialAsync
        /// run only when the step loop ends.
        /// </summary>
        protected override async void OnStart()
        {
            // The fade node lives inside a dedicated render node that is added to the game canvas,
            // and the animator drives its amount.
            var fadeNode = new FadeNode(Canvas.Game, 0f);

            var dedicatedRenderNode = new DedicatedRenderNode(Canvas.Game);
            dedicatedRenderNode.AddChild(fadeNode);
            _contextInitializer.DedicatedRenderer = dedicatedRenderNode;

            _fadeAnimator = _fadeAnimatorFactory(fadeNode, Canvas.GetFramePulse(), 0f);
            _contextInitializer.FadeAnimator = _fadeAnimator;

            _bsnNotificationsDisposable = _notificationService.Disable(NotificationType.Bsn);

            _navigationStack.Register(_cancellable);

            // The overlay is added after the renderer, so it sits later in the canvas child order
            // than the fade.
            Canvas.AddChildAsLast(_context.DedicatedRenderer);
            Canvas.AddChildAsLast(_context.Overlay);

            await ShowTutorialAsync(StopToken);

            // Reached also when the loop exits because the stop token was cancelled, so the
            // session flag and TutorialCompleted are set on that path too.
            _chefSession.TutorialFinishedInCurrentSession = true;
            Complete(Unit.Nothing);
            _eventAggregator.TutorialCompleted.Raise();
        }

        protected override void OnStop()
        {
            // Clears the pending steps so a later tutorial run does not resume where this one
            // stopped.
            _stepsHolder.Clear();

            _context.Overlay.RemoveFromParentSafe();
            // The animator is disposed before the render node that holds its fade node.
            _fadeAnimator.Dispose();

            _context.DedicatedRenderer.RemoveFromParentSafe();
            _context.DedicatedRenderer.Dispose();

            _bsnNotificationsDisposable.DisposeIfNotNull();
        }

        protected override void OnDispose()
        {
            // Unregistered only on dispose, so the cancellable stays on the navigation stack
            // between stop and dispose.
            _navigationStack.Unregister(_cancellable);

            _context.Overlay.DisposeIfNotNull();
            _contextInitializer.Overlay = null;
        }

        private async Task ShowTutorialAsync(CancellationToken token)
        {
            // The current step id is read anew on each pass, so progress relies on the holder
            // moving to another step between iterations; any missing step, unknown id or failed
            // step ends with a fade-out.
            do
            {
                if (!_stepsHolder.TryGetCurrentStep(out var tutorialStepId))
                {
                    await _fadeAnimator.FadeOutAsync(ChefTutorialConstants.DefaultFadeInOutDuration);
                    return;
                }

                if (!_stepsProvider.TryGetStep(tutorialStepId, out var step))
                {
                    await _fadeAnimator.FadeOutAsync(ChefTutorialConstants.DefaultFadeInOutDuration);
                    return;
                }

                try
                {
                    // A false result covers both failed and cancelled step results, and either one
                    // ends the tutorial.
                    if (!await ShowTutorialStepAsync(step, token))
                    {
                        await _fadeAnimator.FadeOutAsync(ChefTutorialConstants.DefaultFadeInOutDuration);
                        return;
                    }
                }
                catch (OperationCanceledException)
                {
                }
            } while (!token.IsCancellationRequested);
        }

        private async Task<bool> ShowTutorialStepAsync(IChefTutorialStep step, CancellationToken token)
        {
            var isSuccessful = false;
            // The flow is given three tasks: initialize the step, fade in to DefaultFadeAmount,
            // and run the step; isSuccessful stays false unless the last one sets it.
            await new Flow(token, $"{nameof(ShowTutorialStepAsync)}Flow - {step.Id}")
                .WithTask(() => InitializeStepAsync(step.Id, token))
                .WithTask(() => _fadeAnimator.FadeInAsync(ChefTutorialConstants.DefaultFadeAmount, ChefTutorialConstants.DefaultFadeInOutDuration))
                .WithTask(async () => isSuccessful = await RunStepAsync(step, token))
                .Run();

            return isSuccessful;
        }

        private async Task InitializeStepAsync(ChefTutorialStepId stepId, CancellationToken token)
        {
            // Example: with three initializers where the second returns true, the third is never
            // called; if none returns true the step still runs.
            foreach (var chefTutorialStepInitializer in _chefTutorialStepInitializers)
            {
                if (await chefTutorialStepInitializer.InitializeAsync(stepId, token))
                {
                    break;
                }
            }
        }

        private async Task<bool> RunStepAsync(IChefTutorialStep step, CancellationToken token)
        {
            var result = await step.RunAsync(_context, token);

            // Only a real failure is reported: cancelled results and a cancelled token skip the
            // error report and leave the chef open.
            if (!result.IsSuccessful && !result.IsCancelled && !token.IsCancellationRequested)
            {
                _errorHandler.Handle(new ReportableError(Errors.ChefTutorialStepError, result.ErrorMessage).WithErrorContext(new ChefTutorialStepErrorContext(_chefSession.Id, step.Id)));
                _navigationService.CloseChef();
            }

            return result.IsSuccessful;
        }
    }
}
