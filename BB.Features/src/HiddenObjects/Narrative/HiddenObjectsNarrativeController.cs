/*
 * Drives a narrative popup for hidden-objects. It shows a spinner overlay while the step styles
 * load, then builds the popup view and clears the spinner before showing the popup. Once the popup
 * has appeared it applies the first step. Each Continue applies the next step, and Skip, a failed
 * styling or running out of steps closes the popup. The loaded steps live in a queue that is
 * consumed one step per call to ShowNextStep.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.HiddenObjects.Common.Resources;
using BB.Features.HiddenObjects.Common.Utils;
using BB.Features.HiddenObjects.Narrative.Common.StyleConfig;
using BB.Features.HiddenObjects.Narrative.Views;
using BB.Features.SaveUpGame;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Common.Dto;
using BB.Features.StyleUi.Common.Models;
using BB.Features.Utils.Showing;
using BB.Utils;
using ContentSystem.Scenes;
using Core;
using Monosyne;

namespace BB.Features.HiddenObjects.Narrative
{
    // ReSharper disable once UnusedType.Global
    internal class HiddenObjectsNarrativeController :
        SaveUpPopupViewControllerBase<
            StyleConfigsModel[],
            IHiddenObjectsNarrativeView,
            Unit
        >
    {
        private readonly Parameters _parameters;

        private readonly IHiddenObjectsViewFactory _viewFactory;
        private readonly IHiddenObjectsStyleConfigLoader _styleConfigLoader;
        private readonly Func<ShowingBehaviorFactory> _showingBehaviorFactoryResolver;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IStyleUiProcessor _styleUiProcessor;
        private readonly IOverlayFactory _overlayFactory;

        /// <summary>
        /// Built from the loaded data in OnViewCreatedAsync. It must exist before ShowNextStep
        /// runs, which the non-null assertion there relies on.
        /// </summary>
        private Queue<StyleConfigsModel>? _stepsQueue;

        /// <summary>
        /// Set only while the spinner is visible. It is disposed and nulled by ClearOverlay.
        /// </summary>
        private IDisposable? _overlay;

        public HiddenObjectsNarrativeController(
            Parameters parameters,
            IHiddenObjectsViewFactory viewFactory,
            IHiddenObjectsStyleConfigLoader styleConfigLoader,
            Func<ShowingBehaviorFactory> showingBehaviorFactoryResolver,
            IShowPopupCommand showPopupCommand,
            IStyleUiProcessor styleUiProcessor,
            IOverlayFactory overlayFactory)
        {
            _parameters = parameters;
            _viewFactory = viewFactory;
            _showingBehaviorFactoryResolver = showingBehaviorFactoryResolver;
            _showPopupCommand = showPopupCommand;
            _styleUiProcessor = styleUiProcessor;
            _styleConfigLoader = styleConfigLoader;
            _overlayFactory = overlayFactory;
        }

        protected override Task<IOperationResult<StyleConfigsModel[]>> LoadDataAsync()
        {
            // The spinner goes up before the load starts. It is removed in ShowViewAsync, or in
            // OnStopped if the popup is never shown.
            _overlay = _overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay);

            return _styleConfigLoader.GetStyleConfigsAsync(_parameters.ThemeId, _parameters.NarrativeId, StopToken);
        }

        protected override Task<IOperationResult<IHiddenObjectsNarrativeView>> CreateViewAsync()
        {
            return _viewFactory.CreateNarrativeViewAsync(_parameters.ThemeId, ViewContext, StopToken);
        }

        protected override Task OnViewCreatedAsync()
        {
            // The queue copies the steps in their loaded order, so dequeuing walks them first to
            // last.
            _stepsQueue = new Queue<StyleConfigsModel>(Data!);

            PopupView.ContinueClicked += OnContinueClicked;
            PopupView.SkipClicked += OnSkipClicked;

            return Task.CompletedTask;
        }

        protected override Task ShowViewAsync()
        {
            // The spinner is removed before the popup appears so the two never show together.
            ClearOverlay();

            var showingBehavior = _showingBehaviorFactoryResolver()
                .Setup(HiddenObjectsViewUtils.SetupPopupShowingBehavior)
                .WithShownCallback(OnViewShownAsync)
                .Create();

            return _showPopupCommand.ShowPopupAsync(
                PopupView,
                ViewContext,
                StopToken,
                showingBehavior
            );
        }

        protected override Task OnViewClosedAsync()
        {
            return Task.CompletedTask;
        }

        protected override void OnStopped()
        {
            ClearOverlay();
            base.OnStopped();
        }
        
        /// <summary>
        /// The first step is applied only after the show completes, not when the view is created.
        /// </summary>
        private Task OnViewShownAsync()
        {
            ShowNextStep();

            return Task.CompletedTask;
        }

        /// <summary>
        /// This mirrors the subscriptions made in OnViewCreatedAsync.
        /// </summary>
        protected override void OnViewDisposing()
        {
            PopupView.ContinueClicked -= OnContinueClicked;
            PopupView.SkipClicked -= OnSkipClicked;
        }

        private void OnContinueClicked()
        {
            ShowNextStep();
        }

        private void OnSkipClicked()
        {
            // Skip closes at once, whatever steps remain in the queue.
            PopupView.DoClose(Unit.Nothing);
        }

        /// <summary>
        /// Suppose there are three steps. The shown callback applies step 1, and two Continue
        /// clicks apply steps 2 and 3. A third Continue finds the queue empty and closes the popup.
        /// If styling fails at any step, the popup closes right away.
        /// </summary>
        private void ShowNextStep()
        {
            var config = _stepsQueue!.DequeueOrDefault();
            if (config != null)
            {
                var isUpdateSuccessful = _styleUiProcessor.TryStylizeView(PopupView, config);
                if (!isUpdateSuccessful)
                {
                    PopupView.DoClose(Unit.Nothing);
                }
            }
            else
            {
                PopupView.DoClose(Unit.Nothing);
            }
        }

        /// <summary>
        /// Guarded by the null check and reset to null, so calling it from both ShowViewAsync and
        /// OnStopped disposes the overlay only once.
        /// </summary>
        private void ClearOverlay()
        {
            if (_overlay != null)
            {
                _overlay.Dispose();
                _overlay = null;
            }
        }

        public class Parameters
        {
            public readonly int ThemeId;
            public readonly int NarrativeId;

            public Parameters(
                int themeId,
                int narrativeId)
            {
                ThemeId = themeId;
                NarrativeId = narrativeId;
            }
        }
    }
}
