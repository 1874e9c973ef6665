/*
 * Runs the coloring tutorial as one sequence of steps: five studio steps, then a wait step, then
 * six steps built against the opened drawing editor. PrepareAsync creates the wait step,
 * subscribes to the editor events, loads the theme's tutorial config and builds the studio steps
 * factory. When the editor opens, OnDrawingEditorOpened builds the editor steps factory and
 * completes the wait step so the sequence can go on. An editor that opens before the config has
 * loaded is parked in _pendingDrawingEditorView and replayed after the load. A failed editor open
 * cancels the tutorial, and ClearTutorialView removes both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Coloring.Common.DrawingEditor.Views;
using BB.Features.Coloring.Common.Resources;
using BB.Features.Coloring.Common.Tutorial.Common;
using BB.Features.Coloring.Common.Tutorial.Views;
using BB.Features.Coloring.Common.Utils;
using BB.Features.ResourceConfig;
using BB.Features.SaveUpGame.Tutorial;
using BB.Features.SaveUpGame.Tutorial.Steps;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.Coloring.Common.Tutorial
{
	internal class ColoringTutorialController : SaveUpTutorialControllerBase<IColoringTutorialView>
	{
		#region Parameters

		/// <summary>
		/// Carries the studio elements holder, which is passed to the studio steps factory once the
		/// config has loaded.
		/// </summary>
		public class Parameters
		{
			public readonly IColoringTutorialStudioElementsHolder StudioElementsHolder;

			public Parameters(IColoringTutorialStudioElementsHolder studioElementsHolder)
			{
				StudioElementsHolder = studioElementsHolder;
			}
		}

		#endregion

		private readonly Parameters _parameters;

		private readonly ColoringEventAggregator _coloringEventAggregator;

		private readonly IColoringDataContext _coloringDataContext;
		private readonly IColoringViewFactory _coloringViewFactory;
		private readonly IResourceConfigLoader _resourceConfigLoader;
		private readonly IColoringPathResolver _coloringPathResolver;

		/// <summary>
		/// Factory delegates, each given the loaded config: the studio one is called in
		/// PrepareAsync and the editor one in OnDrawingEditorOpened.
		/// </summary>
		private readonly Func<IColoringTutorialView, IColoringTutorialStudioElementsHolder, ColoringTutorialConfig, IColoringTutorialStudioStepsFactory> _studioStepsFactoryResolver;
		private readonly Func<IColoringTutorialView, IColoringDrawingEditorPopupView, ColoringTutorialConfig, IColoringTutorialDrawingEditorStepsFactory> _drawingEditorStepsFactoryResolver;

		/// <summary>
		/// The step the sequence waits on between the studio steps and the editor steps. It is
		/// created again on each PrepareAsync and completed when the editor opens.
		/// </summary>
		private SaveUpTutorialAwaitableStep _drawingEditorOpenedAwaitableStep;

		/// <summary>
		/// Stays null until the config load ends, and OnDrawingEditorOpened uses that to decide
		/// whether it must defer.
		/// </summary>
		private ColoringTutorialConfig _tutorialConfig;
		/// <summary>
		/// The first editor view seen while the config was loading. It is replayed at the end of
		/// PrepareAsync.
		/// </summary>
		private IColoringDrawingEditorPopupView _pendingDrawingEditorView;
		private IColoringTutorialStudioStepsFactory _studioStepsFactory;
		private IColoringTutorialDrawingEditorStepsFactory _drawingEditorStepsFactory;

		public ColoringTutorialController(Parameters parameters, ColoringEventAggregator coloringEventAggregator, IColoringDataContext coloringDataContext,
			IColoringViewFactory coloringViewFactory, IResourceConfigLoader resourceConfigLoader, IColoringPathResolver coloringPathResolver,
			Func<IColoringTutorialView, IColoringTutorialStudioElementsHolder, ColoringTutorialConfig, IColoringTutorialStudioStepsFactory> studioStepsFactoryResolver,
			Func<IColoringTutorialView, IColoringDrawingEditorPopupView, ColoringTutorialConfig, IColoringTutorialDrawingEditorStepsFactory> drawingEditorStepsFactoryResolver)
		{
			_parameters = parameters;
			_coloringEventAggregator = coloringEventAggregator;
			_coloringDataContext = coloringDataContext;
			_coloringViewFactory = coloringViewFactory;
			_resourceConfigLoader = resourceConfigLoader;
			_coloringPathResolver = coloringPathResolver;
			_studioStepsFactoryResolver = studioStepsFactoryResolver;
			_drawingEditorStepsFactoryResolver = drawingEditorStepsFactoryResolver;
		}

		protected override Task<IOperationResult<IColoringTutorialView>> CreateTutorialViewAsync()
		{
			return _coloringViewFactory.CreateTutorialViewAsync(_coloringDataContext.ThemeId, StopToken);
		}

		protected override async Task PrepareAsync()
		{
			_drawingEditorOpenedAwaitableStep = new SaveUpTutorialAwaitableStep();

			// Subscribing before the config await lets an editor that opens during the load still
			// be caught.
			_coloringEventAggregator.DrawingEditorOpenFailed.Subscribe(OnDrawingEditorOpenFailed);
			_coloringEventAggregator.DrawingEditorOpened.Subscribe(OnDrawingEditorOpened);

			// When no config comes back for the theme's path, ColoringTutorialConfig.Default is
			// used instead.
			_tutorialConfig = await _resourceConfigLoader.GetConfigOrDefaultAsync(_coloringPathResolver.ResolveTutorialConfigPath(_coloringDataContext.ThemeId), ColoringTutorialConfig.Default, StopToken);
			_studioStepsFactory = _studioStepsFactoryResolver(TutorialView, _parameters.StudioElementsHolder, _tutorialConfig);

			// An editor that opened while the config was loading is handled now that the config is known.
			if (_pendingDrawingEditorView != null)
			{
				OnDrawingEditorOpened(_pendingDrawingEditorView);
			}
		}

		/// <summary>
		/// Because this is an iterator, each factory call runs only when enumeration reaches it.
		/// The six editor steps read _drawingEditorStepsFactory, which is set only as the awaitable
		/// step completes, so they rely on enumeration not moving past that step before then.
		/// </summary>
		protected override IEnumerable<ISaveUpTutorialStep> GetSteps()
		{
			yield return _studioStepsFactory.CreateWelcomeStep();
			yield return _studioStepsFactory.CreateDrawingPreviewStep();
			yield return _studioStepsFactory.CreateDrawingRewardsStep();
			yield return _studioStepsFactory.CreateAlbumRewardsStep();
			yield return _studioStepsFactory.CreateGoToEditorStep();

			yield return _drawingEditorOpenedAwaitableStep;

			yield return _drawingEditorStepsFactory.CreateFilledAreasStep();
			yield return _drawingEditorStepsFactory.CreateTabStep();
			yield return _drawingEditorStepsFactory.CreateReadyToTryStep();
			yield return _drawingEditorStepsFactory.CreatePaintersStep();
			yield return _drawingEditorStepsFactory.CreateDrawStep();
			yield return _drawingEditorStepsFactory.CreateDoingGreatStep();
		}

		protected override Task ProcessCompleteInternalAsync(bool wasSkipped)
		{
			return Task.CompletedTask;
		}

		protected override void ClearTutorialView()
		{
			_coloringEventAggregator.DrawingEditorOpened.Unsubscribe(OnDrawingEditorOpened);
			_coloringEventAggregator.DrawingEditorOpenFailed.Unsubscribe(OnDrawingEditorOpenFailed);
		}

		private void OnDrawingEditorOpened(IColoringDrawingEditorPopupView view)
		{
			// Once the wait step is done, later editor openings are ignored, so reopening the
			// editor does not rebuild the editor steps.
			if (_drawingEditorOpenedAwaitableStep.IsCompleted)
			{
				return;
			}

			// The editor steps need the config, so an opening during the config load is kept until it ends.
			if (_tutorialConfig == null)
			{
				// Only the first view seen during the load is kept; later ones are dropped.
				if (_pendingDrawingEditorView == null)
				{
					_pendingDrawingEditorView = view;
				}
				return;
			}

			UpdateCanvas(view.Content);

			// The factory is assigned before the step completes, so the editor steps yielded next
			// find it already set.
			_drawingEditorStepsFactory = _drawingEditorStepsFactoryResolver(TutorialView, view, _tutorialConfig);
			_drawingEditorOpenedAwaitableStep.Complete(SaveUpTutorialStepResult.Continue);
		}

		private void OnDrawingEditorOpenFailed()
		{
			// Without an opened editor there is no view to build the editor steps on, so the whole
			// tutorial is cancelled.
			Cancel();
		}
	}
}
