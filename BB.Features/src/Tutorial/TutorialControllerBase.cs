/*
 * Runs a scene's tutorial as a controller. On start it awaits SetupTutorialAsync, checks that the
 * current scene is one of SceneTypes and that the subclass reports the tutorial available, then
 * pulls steps from the steps factory one by one, runs each with Context and records finished steps
 * through the tutorial facade. The controller completes with NotAvailable when setup or the checks
 * fail, and with Completed when the steps run out, a step asks to stop, or the controller stops
 * mid-run. It also serves steps as their scene service: canvas, overlay, navigation stack, popup
 * creation and one shared fade that disposal removes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Events;
using BB.Features.Tutorial.Steps;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.Utils;
using BB.MonosyneExt;
using Core;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Tutorial
{
    /// <summary>
    /// Base class which allow to create new tutorial controllers.
    /// After controller initialization and activation in corresponding scene, it runs tutorial step by step for
    /// current scene.
    /// </summary>
    public abstract class TutorialControllerBase<TContext> : ControllerWithResultBase<TutorialResult>, ITutorialSceneService
        where TContext : ITutorialStepsContext
    {
        public string ResourcesBundleId { get; protected set; } = "builtin/hud/tutorial";

        protected readonly ITutorialFacade TutorialFacade;
        private readonly IUiFactory _uiFactory;
        private readonly NavigationStack _navigationStack;
        private readonly IShowTutorialPopupCommand _showPopupCommand;
        private readonly ISceneHolder _sceneHolder;
        private readonly ITutorialStepsFactory<TContext> _factory;

        private TutorialFadeHolder _fade;
        /// <summary>
        /// Checked only after setup and the availability checks pass; when false, OnStart runs no
        /// steps.
        /// </summary>
        protected bool IsTutorialLoaded = true;

        protected TutorialControllerBase(IUiFactory uiFactory, ITutorialFacade tutorialFacade, NavigationStack navigationStack, IShowTutorialPopupCommand showPopupCommand, ISceneHolder sceneHolder, ITutorialStepsFactory<TContext> factory)
        {
            _uiFactory = uiFactory;
            TutorialFacade = tutorialFacade;
            _navigationStack = navigationStack;
            _showPopupCommand = showPopupCommand;
            _sceneHolder = sceneHolder;
            _factory = factory;
        }

        /// <summary>
        /// The map tutorials' form: they read the steps repository themselves and hand in the
        /// tutorial API, which the facade reports completed steps to.
        /// </summary>
        protected readonly ITutorialStepsRepository _stepsRepository;

        /// <summary>
        /// Builds its own facade from the given repository and an adapter that forwards completions
        /// and skips to the tutorial API, and also keeps the repository for subclasses to read.
        /// </summary>
        protected TutorialControllerBase(IUiFactory uiFactory, Communication.ITutorialApi tutorialApi, ITutorialStepsRepository stepsRepository, NavigationStack navigationStack, IShowTutorialPopupCommand showPopupCommand, ISceneHolder sceneHolder, ITutorialStepsFactory<TContext> factory)
            : this(uiFactory, new TutorialFacade(stepsRepository, new ApiCommunicationService(tutorialApi)), navigationStack, showPopupCommand, sceneHolder, factory)
        {
            _stepsRepository = stepsRepository;
        }

        /// <summary>
        /// Sends the facade's step completions and skips straight to the tutorial API.
        /// </summary>
        private sealed class ApiCommunicationService : Communication.ITutorialCommunicationService
        {
            private readonly Communication.ITutorialApi _api;

            public ApiCommunicationService(Communication.ITutorialApi api)
            {
                _api = api;
            }

            /// <summary>
            /// Completed is returned once the API call finishes; an exception from the call
            /// propagates to the caller instead.
            /// </summary>
            public async Task<IOperationResult> CompleteTutorialAsync(TutorialStepId stepId, System.Threading.CancellationToken token)
            {
                await _api.CompleteTutorialAsync(stepId);
                return Core.OperationResult.Completed;
            }

            public void CompleteTutorial(TutorialStepId stepId)
            {
                // The call is started and handed to AvoidUnobserved rather than awaited, so the
                // caller does not wait for the API.
                _api.CompleteTutorialAsync(stepId).AvoidUnobserved();
            }

            public void SkipTutorial()
            {
                _api.SkipTutorialAsync().AvoidUnobserved();
            }
        }

        protected abstract TContext Context { get; }
        protected abstract SceneType[] SceneTypes { get; }

        public abstract ContainerNode OverlayScene { get; }

        public ContainerNode CanvasScene => Canvas;
        public ControllerBase Controller => this;
        public NavigationStack Navigation => _navigationStack;

        public bool TryGetFade(out TutorialFadeHolder fade)
        {
            fade = _fade;
            return _fade != null;
        }

        public TutorialFadeHolder GetOrCreateFade()
        {
            return TryGetFade(out var fade) ? fade : CreateFade();
        }

        protected override void OnInitialize()
        {

        }

        /// <summary>
        /// Setup is awaited first; the scene check runs only after it completes, and
        /// IsTutorialAvailable is called only when setup succeeded and the scene matches.
        /// </summary>
        protected override async void OnStart()
        {
            var setupTutorialResult = await SetupTutorialAsync();
            if (setupTutorialResult.IsCompleted &&
                SceneTypes.Contains(_sceneHolder.Scene) &&
                IsTutorialAvailable())
            {
                if (IsTutorialLoaded)
                {
                    OnTutorialStarted();
                    await RunTutorialAsync();
                }
            }
            else
            {
                // Any failed check ends the controller with NotAvailable, so whoever reads the
                // result can tell a tutorial that never ran from one that finished.
                Complete(TutorialResult.NotAvailable);
            }
        }

        protected virtual void OnTutorialStarted()
        {
            
        }

        protected virtual void OnTutorialFinished()
        {
            
        }

        /// <summary>
        /// The factory decides order and when steps run out; each step is awaited fully before the
        /// next is requested.
        /// </summary>
        protected async Task RunTutorialAsync()
        {
            while (_factory.TryGetNextStep(out var currentStep))
            {
                // Steps marked for immediate completion are recorded before they run, so their
                // progress is kept even if the run is cut short; the IsStepCompleted check after
                // execution then keeps them from being recorded twice.
                if (currentStep is ITutorialStepWithImmediateCompletion)
                    CompleteStep(currentStep.Id);

                await currentStep.ExecuteAsync(Context);

                // A controller stopped while the step ran ends the run with Completed instead of
                // asking the factory for more steps.
                if (!IsControllerAlive)
                {
                    // skip tutorial if in progress
                    CompleteTutorial();
                    return;
                }

                // skip after StopTutorial
                if (currentStep is ITutorialStepWithResult<TContext> stepWithResult &&
                    stepWithResult.Result == TutorialStepResult.StopTutorial)
                {
                    // Breaking rather than returning still reaches CompleteTutorial below; the
                    // stopping step itself is not recorded here.
                    break;
                }

                if (!TutorialFacade.IsStepCompleted(currentStep.Id))
                    CompleteStep(currentStep.Id);
            }

            CompleteTutorial();
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
            RemoveFade();
        }

        protected virtual Task<IOperationResult> SetupTutorialAsync()
        {
            return Task.FromResult<IOperationResult>(Core.OperationResult.Completed);
        }

        protected abstract bool IsTutorialAvailable();

        protected void CompleteStep(TutorialStepId stepId)
        {
            // Ids not greater than zero are skipped, so such steps run without being recorded.
            if (stepId > 0)
            {
                TutorialFacade.CompleteStep(stepId);
            }
        }

        /// <summary>
        /// Creates scene by default behaviour or path if it was set.
        /// </summary>
        /// <param name="path">resource path</param>
        /// <typeparam name="T">view type</typeparam>
        public T CreateScene<T>(string path = null) where T : IContentView
        {
            return path != null ? _uiFactory.Create<T>(path, true) : _uiFactory.Create<T>(true);
        }

        /// <summary>
        /// Creates popup by default behaviour or path if it was set.
        /// </summary>
        /// <param name="path">resource path</param>
        /// <typeparam name="TView">view type</typeparam>
        /// <typeparam name="TResult">return type</typeparam>
        public Task<OperationResult<TResult>> ShowPopupAsync<TView, TResult>(
            bool useFade, string path = null) where TView : IContentViewWithResult<TResult>
        {
            // Passes this controller's view context and stop token through, so the popup shares
            // the controller's cancellation.
            return _showPopupCommand.CreateAndShowPopupAsync<TView, TResult>(
                useFade, ViewContext, StopToken, path);
        }

        private void CompleteTutorial()
        {
            // OnTutorialFinished runs before Complete, so subclasses get the hook before the
            // controller reports its result.
            OnTutorialFinished();
            Complete(TutorialResult.Completed);
        }

        public TutorialFadeHolder CreateFade()
        {
            // 0.75 matches the default rate TutorialFadeHolder takes on its own.
            return CreateFade(0.75f);
        }

        /// <param name="fadeRate">An amount of the fading, from 0.0 (transparent) to 1.0 (opaque).</param>
        public TutorialFadeHolder CreateFade(float fadeRate)
        {
            // Only one fade may exist at a time; call RemoveFade first, or use GetOrCreateFade to
            // reuse the current one.
            if (_fade != null)
                throw new InvalidOperationException("Fade already exists.");

            return _fade = new TutorialFadeHolder(Context, fadeRate);
        }

        public void RemoveFade()
        {
            // With no fade present this only clears the field, which lets OnDispose call it
            // unconditionally.
            _fade.DisposeIfNotNull();
            _fade = null;
        }
    }
}
