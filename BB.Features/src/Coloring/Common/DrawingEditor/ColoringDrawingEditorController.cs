/*
 * Loads one coloring drawing, builds and shows its editor popup, and then handles painting, undo
 * and redo, auto-paint, submitting, sharing and the players' galleries until the popup closes.
 * OnStart runs four steps in order, each feeding the next: the drawing data fills
 * _drawingDataModel, the popup view is created from it, SetupPopupView builds the drawing context,
 * sync processor and undo manager around that view, and the popup is shown. Every edit goes
 * through the revertable command manager and is then pushed by ProcessSyncAsync. A successful
 * submit stores _submitData, which decides the Output the controller completes with. If the
 * drawing context was never built, the controller cancels instead.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Coloring.Analytics;
using BB.Features.Coloring.Common.Communication.Services;
using BB.Features.Coloring.Common.Drawing;
using BB.Features.Coloring.Common.Drawing.Components;
using BB.Features.Coloring.Common.DrawingEditor.Commands;
using BB.Features.Coloring.Common.DrawingEditor.Common;
using BB.Features.Coloring.Common.DrawingEditor.GalleryWidget.Common;
using BB.Features.Coloring.Common.DrawingEditor.GalleryWidget.ViewModels;
using BB.Features.Coloring.Common.DrawingEditor.GalleryWidget.Components;
using BB.Features.Coloring.Common.DrawingEditor.Painters;
using BB.Features.Coloring.Common.DrawingEditor.Painters.Events;
using BB.Features.Coloring.Common.DrawingEditor.Views;
using BB.Features.Coloring.Common.DrawingGallery;
using BB.Features.Coloring.Common.Models;
using BB.Features.Coloring.Common.Models.Drawing;
using BB.Features.Coloring.Common.Models.Palette;
using BB.Features.Coloring.Common.Resources;
using BB.Features.Coloring.Common.Utils;
using BB.Features.Coloring.Common.Win;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Feed;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.ResourceConfig;
using BB.Features.Store.Commands;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using BB.Utils;
using BB.Utils.RevertableCommands;
using Core;
using Core.Utils;
using Monosyne.Scene.V3;
using Ioc;
using Monosyne;
using static BB.Features.Coloring.Common.Utils.ColoringCommunicationUtils;

namespace BB.Features.Coloring.Common.DrawingEditor
{
	/// <summary>
	/// Controller whose result is an Output, built in OnStart after the show flow ends; Cancel is
	/// used instead when setup never ran.
	/// </summary>
	internal class ColoringDrawingEditorController : ControllerWithResultBase<ColoringDrawingEditorController.Output>
	{
		/// <summary>
		/// Immutable input of the controller; ColoringId, DrawingId and GalleryUserId go into the
		/// drawing data request, and PackId goes to the child painters controller.
		/// </summary>
		public class Parameters
		{
			public readonly int ColoringId;
			/// <summary>
			/// When true, submitting keeps the popup open and resets the drawing for another pass,
			/// and the complete controller is told to ignore an already completed status.
			/// </summary>
			public readonly bool IsRecompletable;
			public readonly int DrawingId;
			public readonly int? PackId;
			public readonly string GalleryUserId;

			public Parameters(int coloringId, bool isRecompletable, int drawingId, int? packId = null, string galleryUserId = null)
			{
				ColoringId = coloringId;
				IsRecompletable = isRecompletable;
				DrawingId = drawingId;
				PackId = packId;
				GalleryUserId = galleryUserId;
			}
		}

		/// <summary>
		/// Result of the editor; the three Is...Completed flags test single ColoringCompletedPart
		/// values in one stored value with HasFlag, so completedParts = Drawing | Page reports
		/// drawing and page completed and studio not, provided the values are distinct bits.
		/// </summary>
		public class Output
		{
			public bool IsDrawingCompleted => _completedParts.HasFlag(ColoringCompletedPart.Drawing);
			public bool IsPageCompleted => _completedParts.HasFlag(ColoringCompletedPart.Page);
			public bool IsStudioCompleted => _completedParts.HasFlag(ColoringCompletedPart.Studio);

			private readonly ColoringCompletedPart _completedParts;

			public readonly ColoringDrawingModel Drawing;

			public readonly FeatureModel[] SpreadCompleteFeatures;

			public readonly long[] StudioCompleteRewardIds;
			public readonly RewardModel[] StudioCompleteRewardViews;
			public readonly Feed.Model.FeedpostModel StudioRewardsFeedpost;

			public readonly ColoringDrawingModel BonusDrawing;

			public readonly int? PaintersPackId;

			public Output(
				ColoringDrawingModel drawing,
				ColoringCompletedPart completedParts = ColoringCompletedPart.None,
				FeatureModel[] spreadCompleteFeatures = null,
				long[] studioCompleteRewardIds = null,
				RewardModel[] studioCompleteRewardViews = null,
				Feed.Model.FeedpostModel studioRewardsFeedpost = null,
				ColoringDrawingModel bonusDrawing = null,
				int? paintersPackId = null)
			{
				// Null arrays become empty arrays and a null feedpost becomes FeedpostModel.Empty,
				// so readers can iterate without null checks; BonusDrawing and PaintersPackId may
				// still be null.
				_completedParts = completedParts;
				Drawing = drawing;

				SpreadCompleteFeatures = spreadCompleteFeatures ?? Array<FeatureModel>.Empty;

				StudioCompleteRewardIds = studioCompleteRewardIds ?? Array<long>.Empty;
				StudioCompleteRewardViews = studioCompleteRewardViews ?? Array<RewardModel>.Empty;
				StudioRewardsFeedpost = studioRewardsFeedpost ?? Feed.Model.FeedpostModel.Empty;

				BonusDrawing = bonusDrawing;

				PaintersPackId = paintersPackId;
			}
		}

		private readonly Parameters _parameters;
		private readonly GameSession _gameSession;
		private readonly ColoringEventAggregator _coloringEventAggregator;
		private readonly IColoringCommunicationService _coloringCommunicationService;
		private readonly IColoringDataContext _coloringDataContext;
		private readonly IColoringCommunicationUpdater _coloringCommunicationUpdater;
		private readonly IColoringViewFactory _coloringViewFactory;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly IColoringDrawingEditorCommandsFactory _coloringDrawingEditorCommandsFactory;
		private readonly IColoringPainterApplier _coloringPainterApplier;
		private readonly Func<int, IRevertableCommandManager> _revertableCommandManagerFactory;
		private readonly IErrorHandler _errorHandler;
		private readonly IResourceConfigLoader _resourceConfigLoader;
		private readonly IColoringPathResolver _coloringPathResolver;
		private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
		private readonly IOverlayFactory _overlayFactory;
		private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
		private readonly IUserAvatarViewFactory _userAvatarViewFactory;
		private readonly IUserAvatarViewModelFactory _userAvatarViewModelFactory;
		private readonly IColoringAnalytics _coloringAnalytics;
		private readonly IOpenStoreCommand _openStoreCommand;
		private readonly IFeedpostSharingCommand _feedpostSharingCommand;
		/// <summary>
		/// Needs the editor model, drawing context and popup view, so it can only be called in
		/// SetupPopupView after all three exist.
		/// </summary>
		private readonly Func<ColoringEditorModel, ColoringDrawingContext, IColoringDrawingEditorPopupView, IColoringDrawingEditorSyncProcessor> _coloringDrawingEditorSyncProcessorFactory;

		/// <summary>
		/// Created in SetupPopupView; every ProcessSyncAsync call goes through it.
		/// </summary>
		private IColoringDrawingEditorSyncProcessor _coloringDrawingEditorSyncProcessor;

		/// <summary>
		/// Holds the undo and redo history of painting commands; built from the editor's UndoCount
		/// and cleared after an auto-paint and after a recompletable submit.
		/// </summary>
		private IRevertableCommandManager _revertableCommandManager;

		/// <summary>
		/// Stays null until SetupPopupView runs; OnStart uses that null to choose between Complete
		/// and Cancel.
		/// </summary>
		private ColoringDrawingContext _coloringDrawingContext;
		private ColoringDrawingDataModel _drawingDataModel;
		private ColoringEditorModel _editor;
		/// <summary>
		/// Taken first from the loaded data and replaced after every successful submit; passed to
		/// each auto-paint command.
		/// </summary>
		private ColoringDrawingAreaModel[] _autoPaintedAreas;
		private IColoringDrawingEditorPopupView _popupView;

		private ColoringPainterModelBase _selectedPainter;
		/// <summary>
		/// Linked to StopToken, so stopping the controller cancels the flow, while CancelShowing
		/// can cancel the flow alone without stopping the controller.
		/// </summary>
		private CancellationTokenSource _flowTokenSource;
		private ColoringDrawingConfig _drawingConfig;
		private ColoringDrawingEditorConfig _drawingEditorConfig;

		/// <summary>
		/// Reset in SetupPopupView and set only after a successful ConfigureGalleryWidgetAsync, so
		/// the players request is retried on the next gallery open after a failure.
		/// </summary>
		private bool _isGalleryWidgetConfigured;
		/// <summary>
		/// Area taps run ProcessDrawingAreaAsync through this queue instead of calling it directly;
		/// created in OnInitialize and disposed in OnDispose.
		/// </summary>
		private ExecutionQueue _applyPainterExecutionQueue;

		/// <summary>
		/// Null until ProcessSubmitAsync gets a result; the last stored value supplies the
		/// completed parts, rewards and bonus drawing of the Output.
		/// </summary>
		private ColoringSubmitDrawingModel _submitData;

		public ColoringDrawingEditorController(
			Parameters parameters,
			GameSession gameSession,
			ColoringEventAggregator coloringEventAggregator,
			IColoringCommunicationService coloringCommunicationService,
			IColoringDataContext coloringDataContext,
			IColoringCommunicationUpdater coloringCommunicationUpdater,
			IColoringViewFactory coloringViewFactory,
			ICreateControllerCommand createControllerCommand,
			IShowPopupCommand showPopupCommand,
			IColoringDrawingEditorCommandsFactory coloringDrawingEditorCommandsFactory,
			IColoringPainterApplier coloringPainterApplier,
			Func<int, IRevertableCommandManager> revertableCommandManagerFactory,
			IErrorHandler errorHandler,
			IResourceConfigLoader resourceConfigLoader,
			IColoringPathResolver coloringPathResolver,
			ISetupRewardsComponentCommand setupRewardsComponentCommand,
			IOverlayFactory overlayFactory,
			IFeaturedTriggeringSystem featuredTriggeringSystem,
			IUserAvatarViewFactory userAvatarViewFactory,
			IUserAvatarViewModelFactory userAvatarViewModelFactory,
			IColoringAnalytics coloringAnalytics,
			IOpenStoreCommand openStoreCommand,
			IFeedpostSharingCommand feedpostSharingCommand,
			Func<ColoringEditorModel, ColoringDrawingContext, IColoringDrawingEditorPopupView, IColoringDrawingEditorSyncProcessor> coloringDrawingEditorSyncProcessorFactory)
		{
			_parameters = parameters;

			_gameSession = gameSession;
			_coloringEventAggregator = coloringEventAggregator;
			_coloringCommunicationService = coloringCommunicationService;
			_coloringDataContext = coloringDataContext;
			_coloringCommunicationUpdater = coloringCommunicationUpdater;
			_coloringViewFactory = coloringViewFactory;
			_createControllerCommand = createControllerCommand;
			_showPopupCommand = showPopupCommand;
			_coloringDrawingEditorCommandsFactory = coloringDrawingEditorCommandsFactory;
			_coloringPainterApplier = coloringPainterApplier;
			_revertableCommandManagerFactory = revertableCommandManagerFactory;
			_errorHandler = errorHandler;
			_resourceConfigLoader = resourceConfigLoader;
			_coloringPathResolver = coloringPathResolver;
			_setupRewardsComponentCommand = setupRewardsComponentCommand;
			_overlayFactory = overlayFactory;
			_featuredTriggeringSystem = featuredTriggeringSystem;
			_userAvatarViewFactory = userAvatarViewFactory;
			_userAvatarViewModelFactory = userAvatarViewModelFactory;
			_coloringAnalytics = coloringAnalytics;
			_openStoreCommand = openStoreCommand;
			_feedpostSharingCommand = feedpostSharingCommand;
			_coloringDrawingEditorSyncProcessorFactory = coloringDrawingEditorSyncProcessorFactory;
		}

		public override bool HasFastInitialization => true;

		protected override void OnInitialize()
		{
			_applyPainterExecutionQueue = new ExecutionQueue(1);
		}

		/// <summary>
		/// Each step is named for the flow and runs under the linked flow token, so CancelShowing
		/// from any step cancels the ones that remain.
		/// </summary>
		protected override async void OnStart()
		{
			_flowTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);

			await new Flow(_flowTokenSource.Token, nameof(ColoringDrawingEditorController))
				.WithTask(LoadDataAsync, nameof(LoadDataAsync))
				.WithTask(CreatePopupViewAsync, nameof(CreatePopupViewAsync))
				.WithVoid(SetupPopupView, nameof(SetupPopupView))
				.WithTask(ShowPopupViewAsync, nameof(ShowPopupViewAsync))
				.Run();

			// The context exists only if SetupPopupView ran, so a failed data load or view
			// creation ends in Cancel, while a cancel that comes later still completes with the
			// drawing.
			if (_coloringDrawingContext != null)
			{
				// Passes the latest game data of the drawing context to the communication updater
				// before completing.
				_coloringCommunicationUpdater.SetupContext(_coloringDrawingContext.GameData);

				// PaintersPackId is not passed, so it stays null in both forms of Output.
				Complete(_submitData != null
					? new Output(_coloringDrawingContext.Drawing,
						_submitData.CompletedParts,
						_submitData.SpreadCompleteDonationFeatures,
						_submitData.StudioCompleteRewardIds,
						_submitData.StudioCompleteRewardViews,
						_submitData.StudioRewardsFeedpost,
						_submitData.BonusDrawing)
					: new Output(_coloringDrawingContext.Drawing));
			}
            else
            {
                Cancel();
            }
        }

		protected override void OnStop()
		{
			// The view is null when the flow stopped before or during view creation, and then
			// there is nothing to unsubscribe or dispose.
			if (_popupView != null)
			{
				DisposePopupView();
			}

			_flowTokenSource.Dispose();
		}

		protected override void OnDispose()
		{
			_applyPainterExecutionQueue.Dispose();
		}

		/// <summary>
		/// Painter select and deselect events only track the current painter used by area taps; a
		/// pack deactivation starts a forced sync without awaiting it; the three cases are consumed
		/// by returning true and all other events go to the base class.
		/// </summary>
		protected override bool HandleEvent(IEvent e)
		{
			switch (e)
			{
				case ColoringPainterSelectEvent selectEvent:
					_selectedPainter = selectEvent.Painter;
					return true;
				case ColoringPainterDeselectEvent _:
					_selectedPainter = null;
					return true;
				case ColoringPackDeactivatedEvent _:
					// AvoidUnobserved is applied because the sync task is not awaited here.
					ProcessSyncAsync(true).AvoidUnobserved();
					return true;
			}

			return base.HandleEvent(e);
		}

		/// <summary>
		/// The response is unwrapped through ProcessApiCallAsync; on success the editor model and
		/// auto-painted areas are copied out of it for later steps.
		/// </summary>
		private async Task LoadDataAsync()
		{
			var result = await ProcessApiCallAsync(_coloringCommunicationService.GetDrawingDataAsync(
				_parameters.ColoringId,
				_parameters.DrawingId,
				_parameters.GalleryUserId,
				ViewContext,
				StopToken
			));

			// On cancel the data fields stay null; if the controller is still alive CancelShowing
			// stops the remaining flow steps and reports that the editor failed to open.
			if (result.IsCancelled)
			{
				if (IsControllerDead)
				{
					return;
				}

				CancelShowing();
				return;
			}

			_drawingDataModel = result.Result;
			_editor = _drawingDataModel.Editor;
			_autoPaintedAreas = _drawingDataModel.AutoPaintedAreas;
		}

		/// <summary>
		/// Each config falls back to its Default when loading fails; the drawing config is resolved
		/// by the drawing's theme, the editor config by the data context's theme.
		/// </summary>
		private async Task CreatePopupViewAsync()
		{
			_drawingConfig = await _resourceConfigLoader.GetConfigOrDefaultAsync(
				_coloringPathResolver.ResolveDrawingConfigPath(_drawingDataModel.Drawing.ThemeId),
				ColoringDrawingConfig.Default,
				StopToken
			);

			// Checked after every await so a controller stopped during loading goes no further.
			if (IsControllerDead)
			{
				return;
			}

			_drawingEditorConfig = await _resourceConfigLoader.GetConfigOrDefaultAsync(
				_coloringPathResolver.ResolveDrawingEditorConfigPath(_coloringDataContext.ThemeId),
				ColoringDrawingEditorConfig.Default,
				StopToken
			);

			if (IsControllerDead)
			{
				return;
			}

			var popupViewResult = await _coloringViewFactory.CreateDrawingEditorPopupViewAsync(
				_coloringDataContext.ThemeId,
				_drawingDataModel.Drawing,
				_drawingConfig,
				StopToken);

			// A cancelled view creation shows an error popup first and then ends the flow with
			// CancelShowing.
			if (popupViewResult.IsCancelled)
			{
				await LogAndShowResourcesLoadErrorPopupAsync("Failed to create view.");

				if (IsControllerDead)
				{
					return;
				}

				CancelShowing();
				return;
			}

			_popupView = popupViewResult.Result;
		}

		/// <summary>
		/// The AreasPainted pre-change handler is added before the status handler and before the
		/// auto-paint handler, so for a standard multicast event the painted counter on the view
		/// changes before the auto-paint button is recomputed.
		/// </summary>
		private void SetupPopupView()
		{
			_coloringDataContext.ColoringItemBalanceChanged += OnColoringItemBalanceChanged;
			_popupView.SetColoringItemBalance(_coloringDataContext.ColoringItemBalance);

			// The context must exist before the sync processor factory runs, because the factory
			// takes it.
			_coloringDrawingContext = ColoringDrawingContext.CreateFrom(_popupView.DrawingView, _drawingDataModel);
			_coloringDrawingContext.AreasPainted.ValueChanged += OnAreasPaintedPreChanged;
			_coloringDrawingContext.Status.ValueChanged += OnDrawingContextStatusChanged;
			_coloringDrawingContext.AreasPainted.ValueChanged += OnAreasPaintedChanged;

			// Gives the buttons their first state from the current balance and painted count;
			// later changes come through the handlers.
			UpdateAutoPaintButton();
			UpdateBalanceButton();

			_coloringDrawingEditorSyncProcessor = _coloringDrawingEditorSyncProcessorFactory(_editor, _coloringDrawingContext, _popupView);
			_revertableCommandManager = _revertableCommandManagerFactory(_editor.UndoCount);
			_revertableCommandManager.UndoAvailabilityChanged += OnUndoAvailabilityChanged;
			_revertableCommandManager.RedoAvailabilityChanged += OnRedoAvailabilityChanged;

			// The availability events report only changes, so the view gets the starting state
			// explicitly.
			_popupView.SetUndoButtonAvailability(_revertableCommandManager.IsUndoAvailable);
			_popupView.SetRedoButtonAvailability(_revertableCommandManager.IsRedoAvailable);

			// The painters controller is added as a child of this controller and works on the same
			// drawing view and painters component with the editor palette.
			_createControllerCommand.CreateAndAddController<ColoringPaintersController, ColoringPaintersController.Parameters>(
				this,
				new ColoringPaintersController.Parameters(_popupView.DrawingView, _popupView.PaintersComponent, _editor.Palette, _parameters.PackId)
			);

			_popupView.SubmitButtonClicked += OnSubmitButtonClicked;
			_popupView.ShareButtonClicked += OnShareButtonClicked;
			_popupView.UndoButtonClicked += OnUndoButtonClicked;
			_popupView.RedoButtonClicked += OnRedoButtonClicked;
			_popupView.DrawingView.AreaClicked += OnDrawingAreaClicked;
			_popupView.AutoPaintButtonClicked += OnAutoPaintButtonClicked;
			_popupView.ColoringItemBalanceButtonClicked += OnColoringItemBalanceButtonClicked;
			_popupView.BackButtonClicked += OnBackButtonClicked;
			_popupView.GalleryButtonClicked += OnGalleryButtonClicked;

			// The gallery widget is configured lazily on first use, not during setup.
			_isGalleryWidgetConfigured = false;
		}

		/// <summary>
		/// The show task is started before the inner flow but awaited last, so the outer flow ends
		/// only when it does; in between the view is awaited until shown, the gallery of
		/// GalleryUser is opened when one was loaded, and DrawingEditorOpened is raised.
		/// </summary>
		private Task ShowPopupViewAsync()
		{
			var popupShowingBehavior = ShowingBehaviors.DefaultNoTapOutside;
			// Adds the gallery UI group block option to the default behavior that ignores taps
			// outside the popup.
			popupShowingBehavior.ShowOptions |= ShowingBehaviorOptions.GalleryUIGroupBlock;

			var showPopupTask = _showPopupCommand.ShowPopupAsync(_popupView, ViewContext, StopToken, popupShowingBehavior);

			return new Flow(_flowTokenSource.Token, nameof(ShowPopupViewAsync))
				.WithTask(_popupView.WaitUntilShowedAsync)
				.WithTask(ShowUserGalleryAsync, _drawingDataModel.GalleryUser != null)
				.WithVoid(() => _coloringEventAggregator.DrawingEditorOpened.Raise(_popupView))
				.WithTask(() => showPopupTask)
				.Run();
		}

		/// <summary>
		/// Opens the gallery widget first, then the drawing gallery of the loaded gallery user as a
		/// one-element list at index 0.
		/// </summary>
		private async Task ShowUserGalleryAsync()
		{
			await ShowGalleryTooltipAsync();

			if (IsControllerDead)
			{
				return;
			}

			await ShowDrawingGalleryAsync(
				new[]
				{
					_drawingDataModel.GalleryUser
				},
				0
			);
		}

		/// <summary>
		/// Undoes the subscriptions of SetupPopupView and of ConfigureGalleryWidgetAsync; the null
		/// checks cover a view created before SetupPopupView ran.
		/// </summary>
		private void DisposePopupView()
		{
			if (_revertableCommandManager != null)
			{
				_revertableCommandManager.RedoAvailabilityChanged -= OnRedoAvailabilityChanged;
				_revertableCommandManager.UndoAvailabilityChanged -= OnUndoAvailabilityChanged;
			}

			_coloringDataContext.ColoringItemBalanceChanged -= OnColoringItemBalanceChanged;
			if (_coloringDrawingContext != null)
			{
				_coloringDrawingContext.Status.ValueChanged -= OnDrawingContextStatusChanged;
				_coloringDrawingContext.AreasPainted.ValueChanged -= OnAreasPaintedPreChanged;
				_coloringDrawingContext.AreasPainted.ValueChanged -= OnAreasPaintedChanged;
			}

			_popupView.GalleryWidgetComponent.MyGalleryButtonClicked -= OnMyGalleryButtonClicked;
			_popupView.SubmitButtonClicked -= OnSubmitButtonClicked;
			_popupView.ShareButtonClicked -= OnShareButtonClicked;
			_popupView.UndoButtonClicked -= OnUndoButtonClicked;
			_popupView.RedoButtonClicked -= OnRedoButtonClicked;
			_popupView.DrawingView.AreaClicked -= OnDrawingAreaClicked;
			_popupView.AutoPaintButtonClicked -= OnAutoPaintButtonClicked;
			_popupView.ColoringItemBalanceButtonClicked -= OnColoringItemBalanceButtonClicked;
			_popupView.BackButtonClicked -= OnBackButtonClicked;
			_popupView.GalleryButtonClicked -= OnGalleryButtonClicked;

			_popupView.Dispose();
		}

		private void OnDrawingContextStatusChanged(ColoringDrawingStatus status)
		{
			_popupView.SetDrawingStatus(status, false);
		}

		private void OnRedoAvailabilityChanged(bool available)
		{
			_popupView.SetRedoButtonAvailability(available);
		}

		private void OnUndoAvailabilityChanged(bool available)
		{
			_popupView.SetUndoButtonAvailability(available);
		}

		private void OnColoringItemBalanceChanged(int value)
		{
			_popupView.SetColoringItemBalance(value);
			UpdateAutoPaintButton();
			UpdateBalanceButton();
		}

		/// <summary>
		/// Runs after the pre-change handler, once the painted counter is on the view.
		/// </summary>
		private void OnAreasPaintedChanged(int value)
		{
			UpdateAutoPaintButton();
		}

		/// <summary>
		/// Shows painted against total areas, for example 12 of 40.
		/// </summary>
		private void OnAreasPaintedPreChanged(int value)
		{
			_popupView.SetPaintedAreas(value, _coloringDrawingContext.AreasTotalCount);
		}

		/// <summary>
		/// Submitting runs under a fade overlay with interactions off; afterwards the popup closes
		/// for non-recompletable drawings whether or not the submit succeeded.
		/// </summary>
		private async void OnSubmitButtonClicked()
		{
			using (_overlayFactory.Show(ViewContext, OverlaySettings.DefaultFadeOverlay))
			using (_popupView.DeactivateInteractions())
			{
				await ProcessSubmitAsync(false);
			}

			if (!_parameters.IsRecompletable)
			{
				_popupView.DoClose(Unit.Nothing);
			}
		}

		/// <summary>
		/// Analytics are reported only when the share went through and the controller is still
		/// alive.
		/// </summary>
		private async void OnShareButtonClicked()
		{
			using (_overlayFactory.Show(ViewContext, OverlaySettings.DefaultFadeOverlay))
			using (_popupView.DeactivateInteractions())
			{
				var shared = await _feedpostSharingCommand.ExecuteAsync(this, _drawingDataModel.DrawingFeedpost);

				if (IsControllerAlive && shared)
				{
					_coloringAnalytics.ReportShareFromEditor(
						_coloringDataContext.ColoringId,
						_coloringDrawingContext.Drawing.Id
					);
				}
			}
		}

		/// <summary>
		/// After undoing, the new state is pushed through ProcessSyncAsync; nothing happens when no
		/// undo is available.
		/// </summary>
		private async void OnUndoButtonClicked()
		{
			if (_revertableCommandManager.IsUndoAvailable)
			{
				_coloringAnalytics.ReportClickOnUndo();
				await _revertableCommandManager.UndoAsync(StopToken);

				if (IsControllerDead)
				{
					return;
				}

				await ProcessSyncAsync();
			}
		}

		/// <summary>
		/// Same steps as undo, with redo.
		/// </summary>
		private async void OnRedoButtonClicked()
		{
			if (_revertableCommandManager.IsRedoAvailable)
			{
				_coloringAnalytics.ReportClickOnRedo();
				await _revertableCommandManager.RedoAsync(StopToken);

				if (IsControllerDead)
				{
					return;
				}

				await ProcessSyncAsync();
			}
		}

		/// <summary>
		/// With no features configured for adding coloring items, the Credits tab of the store
		/// opens; otherwise the features are triggered.
		/// </summary>
		private async void OnColoringItemBalanceButtonClicked()
		{
			using (_popupView.DeactivateInteractions())
			{
				if (_drawingDataModel.FeaturesAddColoringItem.IsNullOrEmpty())
				{
					using (var childViewContext = ViewContext.CreateChild())
					{
						await _openStoreCommand.ExecuteAsync(
							this,
							StoreTab.Credits,
							StoreOpeningContext.CreateWithoutContext(StoreSourceType.ColoringBalanceClicked),
							childViewContext);
					}
				}
				else
				{
					await ShowFeaturePopupAsync(_drawingDataModel.FeaturesAddColoringItem);
				}
			}
		}

		/// <summary>
		/// Submits or saves the drawing before closing the popup; ProcessDataOnExitAsync already
		/// closes non-recompletable drawings itself.
		/// </summary>
		private async void OnBackButtonClicked()
		{
			await ProcessDataOnExitAsync();
			_popupView.DoClose(Unit.Nothing);
		}

		private async void OnAutoPaintButtonClicked()
		{
			// The total auto-paint delay is spread over all areas; for example DelayAutoPaintMs
			// 2000 with 40 areas gives 50 ms per area.
			var delayMs = _drawingConfig.DelayAutoPaintMs / _coloringDrawingContext.AreasTotalCount;
			var revertableCommand = _coloringDrawingEditorCommandsFactory.CreateAutoPaintCommand(_popupView, _coloringDrawingContext, _autoPaintedAreas, delayMs, Canvas.GetFramePulse(), ViewContext);

			// While the in-progress scope is open UpdateAutoPaintButton returns early, so the
			// button is recomputed only after the scope ends.
			using (_popupView.SetInProgressAutoPaintButton())
			{
				await _revertableCommandManager.ExecuteCommandAsync(revertableCommand, StopToken);

				if (IsControllerDead)
				{
					return;
				}

				// The manager is cleared after the auto-paint so the history starts fresh from the
				// auto-painted state.
				_revertableCommandManager.Clear();
			}

			if (IsControllerDead)
			{
				return;
			}

			UpdateAutoPaintButton();
			await ProcessSyncAsync();
		}

        /// <summary>
        /// Taps are ignored unless the selected painter is allowed for areas; after processing, the
        /// drawing is synced and DrawingAreaPainted is raised even when the tap changed nothing.
        /// </summary>
        private async void OnDrawingAreaClicked(IColoringDrawingAreaTouchComponent areaComponent)
        {
			if (!ColoringUtils.IsPainterAllowedForArea(_selectedPainter))
			{
				return;
			}

			await _applyPainterExecutionQueue.ExecuteAsync(() => ProcessDrawingAreaAsync(areaComponent), StopToken);

			if (IsControllerDead)
			{
				return;
			}

			await ProcessSyncAsync();
			_coloringEventAggregator.DrawingAreaPainted.Raise();
		}

		/// <summary>
		/// Three outcomes: an area already painted with the same painter is left alone; an
		/// unpainted area with a balance of zero or less gives the out-of-items tooltip or feature
		/// popup; every other case paints, including repainting a painted area with another
		/// painter, which skips the balance check.
		/// </summary>
		private async Task ProcessDrawingAreaAsync(IColoringDrawingAreaTouchComponent areaComponent)
		{
			// Cancel if area is already painted with same color
			if (areaComponent.IsPainted && ColoringUtils.ArePaintersSame(_selectedPainter, areaComponent.Painter))
			{
				return;
			}

			// Show tooltip if balance is empty
			if (!areaComponent.IsPainted && _coloringDataContext.ColoringItemBalance <= 0)
			{
				using (_popupView.DeactivateInteractions())
				{
					if (_drawingDataModel.FeaturesOutOfColoringItem.IsNullOrEmpty())
					{
						// The tooltip stays for the duration set in the editor config.
						await _popupView.OutOfColoringItemTooltipComponent.ShowForAsync(
							_drawingEditorConfig.OutOfColoringItemTooltipDurationMs,
							Canvas.GetFramePulse(),
							StopToken);
					}
					else
					{
						await ShowFeaturePopupAsync(_drawingDataModel.FeaturesOutOfColoringItem);
					}
				}

				return;
			}

			_popupView.PlayPaint();

			// The command goes through the revertable manager so the stroke can be undone.
			var revertableCommand = _coloringDrawingEditorCommandsFactory.CreateDrawAreaCommand(_coloringDrawingContext, areaComponent, _selectedPainter);
			await _revertableCommandManager.ExecuteCommandAsync(revertableCommand, StopToken);
		}

		private async void OnGalleryButtonClicked()
		{
			await ShowGalleryTooltipAsync();
		}

		/// <summary>
		/// After a configuration attempt the widget is shown even if the players request was
		/// cancelled; the flag stays false then, so the next call tries again.
		/// </summary>
		private async Task ShowGalleryTooltipAsync()
		{
			if (!_isGalleryWidgetConfigured)
			{
				await ConfigureGalleryWidgetAsync(_popupView.GalleryWidgetComponent);

				if (IsControllerDead)
				{
					return;
				}

			}

			_popupView.GalleryWidgetComponent.Show();
		}

		/// <summary>
		/// Fetches the coloring's players under a spinner with interactions off, turns each into a
		/// clickable view model and then adds the user's own avatar and gallery button; a cancelled
		/// request or a dead controller returns before the gallery button subscription and before
		/// the flag is set.
		/// </summary>
		private async Task ConfigureGalleryWidgetAsync(IColoringGalleryWidgetComponent galleryWidgetComponent)
		{
			using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
			using (var childContext = ViewContext.CreateChild())
			using (_popupView.DeactivateInteractions())
			{
				var playersResult = await ProcessApiCallAsync(_coloringCommunicationService.GetPlayersAsync(_coloringDataContext.ColoringId, childContext, StopToken));
				if (IsControllerDead || playersResult.IsCancelled)
				{
					return;
				}

				var players = playersResult.Result;
				galleryWidgetComponent.SetUsers(new ColoringGalleryUsersTableModel(
					players.SelectArray(userModel =>
					{
						var viewModel = new ColoringGalleryUserViewModel(userModel);

						// Each click opens the gallery over the full player list at the clicked
						// player's position, for example index 2 for the third player.
						viewModel.Clicked += async model =>
						{
							await ShowDrawingGalleryAsync(players, players.IndexOf(model));
						};

						return viewModel;
					}))
				);
			}

			// Subscribed only after a successful configuration, and the flag then stops this from
			// running again, so the handler is added once.
			galleryWidgetComponent.MyGalleryButtonClicked += OnMyGalleryButtonClicked;

			var myAvatarView = _userAvatarViewFactory.Create(galleryWidgetComponent.MyAvatarSize);
			myAvatarView.ViewModel = _userAvatarViewModelFactory.Create(
				_gameSession.UserProfile.Avatar,
				_gameSession.UserInventory.FrameId);
			galleryWidgetComponent.SetMyAvatarView(myAvatarView);

			// The flag is set only after a successful configuration; if the players request is
			// cancelled or the controller died during it, the flag stays false.
			_isGalleryWidgetConfigured = true;
		}

		/// <summary>
		/// Builds the current user from the session profile with isMe set and canPlay off, then
		/// opens the gallery for that user alone.
		/// </summary>
		private async void OnMyGalleryButtonClicked()
		{
			var user = new ColoringGalleryUserModel(
				_gameSession.UserProfile.UserId,
				_gameSession.UserProfile.UserName,
				isMe: true,
				_gameSession.UserProfile.Avatar,
				_gameSession.UserInventory.FrameId,
				canPlay: false);

			await ShowDrawingGalleryAsync(new[] { user }, 0);
		}

		/// <summary>
		/// Friend galleries are reported to analytics, the user's own gallery is not; the tooltip,
		/// overlay and interactions stay disabled until the gallery controller's task finishes, and
		/// the using scopes are released in reverse order.
		/// </summary>
		private async Task ShowDrawingGalleryAsync(ColoringGalleryUserModel[] users, int activeGalleryUserIndex)
		{
			var user = users[activeGalleryUserIndex];

			if (!user.IsMe)
			{
				_coloringAnalytics.ReportOpenFriendGallery(user.Id);
			}

			using (var childViewContext = ViewContext.CreateChild())
			using (_popupView.GalleryWidgetComponent.DeactivateTooltip())
			using (_overlayFactory.Show(childViewContext, OverlaySettings.SpinnerWithFadeOverlay))
			using (_popupView.DeactivateInteractions())
			{
				await _createControllerCommand.CreateAndAddControllerAsync<ColoringDrawingGalleryController, ColoringDrawingGalleryController.Parameters, Unit>(
					this,
					new ColoringDrawingGalleryController.Parameters(users, activeGalleryUserIndex),
					viewContext: childViewContext);
			}
		}

		/// <summary>
		/// A drawing ready to submit is submitted with the submit request shown; only when that
		/// submit fails, or the drawing is not ready, are the painted areas sent with a close
		/// request instead.
		/// </summary>
		private async Task ProcessDataOnExitAsync()
		{
			using (_overlayFactory.Show(ViewContext, OverlaySettings.DefaultFadeOverlay))
			using (var childViewContext = ViewContext.CreateChild())
			using (_popupView.DeactivateInteractions())
			{
				var shouldSendCloseRequest = true;

				if (_coloringDrawingContext.Status == ColoringDrawingStatus.ReadyToSubmit)
				{
					var submitSucceeded = await ProcessSubmitAsync(true);

					if (IsControllerDead)
					{
						return;
					}

					if (submitSucceeded)
					{
						// ProcessSubmitAsync already updated the drawing so don't send a close request.
						shouldSendCloseRequest = false;
					}
				}

				if (shouldSendCloseRequest)
				{
					// A spinner is shown on top of the fade overlay while the close request runs.
					using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
					{
						var result = await ProcessApiCallAsync(
							_coloringCommunicationService.ProcessCloseDrawingAsync(
								_coloringDataContext.ColoringId,
								_coloringDrawingContext.Drawing.Id,
								_popupView.DrawingView.CollectPaintedAreas(),
								childViewContext,
								StopToken
							)
						);

						// Only a completed request saves the returned game data and drawing into
						// the context; a cancelled one leaves the context unchanged.
						if (result.IsCompleted)
						{
							var closeCommandResult = result.Result;
							_coloringDrawingContext.SaveSynchronized(closeCommandResult.GameData, closeCommandResult.Drawing);
						}
					}
				}

				if (!_parameters.IsRecompletable)
				{
					_popupView.DoClose(Unit.Nothing);
				}
			}
		}

		/// <summary>
		/// The force flag is passed to the sync processor; it is true only for a pack deactivation.
		/// A cancelled sync on a live controller ends showing through CancelShowing.
		/// </summary>
		private async Task ProcessSyncAsync(bool force = false)
		{
			using (var childViewContext = ViewContext.CreateChild())
			{
				var result = await _coloringDrawingEditorSyncProcessor.ProcessAsync(this, _coloringDataContext.ColoringId, _coloringDrawingContext.Drawing.Id, force, childViewContext, StopToken);

				if (result.IsCancelled)
				{
					if (IsControllerDead)
					{
						return;
					}

					CancelShowing();
				}
			}
		}

		/// <summary>
		/// Runs the complete controller as a child and returns true once its result is stored; it
		/// returns false when that controller is cancelled, or when the controller dies during the
		/// recompletable refresh, by which point _submitData is already set.
		/// </summary>
		private async Task<bool> ProcessSubmitAsync(bool shouldShowSubmitRequest)
		{
			using (var childViewContext = ViewContext.CreateChild())
			{
				var parameters = new ColoringDrawingCompleteController.Parameters(
					_coloringDrawingContext.Drawing.Id,
					_coloringDrawingContext.Drawing.ThemeId,
					ignoreCompletedStatus: _parameters.IsRecompletable,
					_popupView.DrawingView.CollectPaintedAreas(),
					shouldShowSubmitRequest);

				var result = await _createControllerCommand.CreateAndAddControllerAsync
					<ColoringDrawingCompleteController, ColoringDrawingCompleteController.Parameters, ColoringSubmitDrawingModel>(
						this,
						parameters,
						viewContext: childViewContext);

				if (result.IsCancelled)
				{
					return false;
				}

				_submitData = result.Result;
				// Mission, synchronized game data and drawing, and auto-painted areas are all
				// taken from the submit result so the next submit or auto-paint starts from the
				// server state.
				_coloringDrawingContext.Mission = _submitData.Mission;
				_coloringDrawingContext.SaveSynchronized(_submitData.GameData, _submitData.Drawing);
				_autoPaintedAreas = _submitData.AutoPaintedAreas;

				// A recompletable drawing is reset for another pass: history and progress are
				// cleared, the areas are redrawn and the rewards component is set up at the same
				// time.
				if (_parameters.IsRecompletable)
				{
					_revertableCommandManager.Clear();
					_coloringDrawingContext.ClearProgress();

					await Task.WhenAll(
						_coloringPainterApplier.RefreshDrawingAsync<IColoringDrawingAreaTouchComponent>(_popupView.DrawingView, _coloringDrawingContext.Drawing.Areas, ColoringResourceType.Default, StopToken),
						_setupRewardsComponentCommand.ExecuteAsync(_popupView.DrawingRewardsComponent, _submitData.Drawing.RewardViews, StopToken)
					);

					if (IsControllerDead)
					{
						return false;
					}

					// The recomplete tutorial tooltip appears only when the submit result asks for
					// it.
					if (_submitData.ShouldShowRecompleteTutorial)
					{
						_popupView.RecompleteTooltipComponent.Show();
					}
				}
			}

			return true;
		}

		private async Task LogAndShowResourcesLoadErrorPopupAsync(string message)
		{
			// No error popup for a controller that is already dead.
			if (IsControllerDead)
			{
				return;
			}

			using (var childViewContext = ViewContext.CreateChild())
				await _errorHandler.HandleWithErrorPopupAsync(new ReportableError(Errors.ColoringLoadResourcesError, message), childViewContext, StopToken);
		}

		/// <summary>
		/// Enabled when the balance is not zero and unpainted areas remain; the count shown is the
		/// smaller of the two, so with 40 areas, 30 painted and a balance of 4 it shows 4, and with
		/// a balance of 25 it shows 10. Skipped while an auto-paint runs.
		/// </summary>
		private void UpdateAutoPaintButton()
		{
			if (_popupView.IsAutoPaintInProgress)
			{
				return;
			}

			var availableAreasCount = _coloringDrawingContext.AreasTotalCount - (int)_coloringDrawingContext.AreasPainted;
			var buttonAvailable = _coloringDataContext.ColoringItemBalance != 0 && availableAreasCount > 0;

			_popupView.SetAutoPaintButtonAvailability(buttonAvailable);

			if (buttonAvailable)
			{
				_popupView.SetAutoPaintedAreas(Math.Min(_coloringDataContext.ColoringItemBalance, availableAreasCount));
			}
		}

		private void UpdateBalanceButton()
		{
			// The balance button switches state only on a positive balance.
			_popupView.SwitchBalanceButton(_coloringDataContext.ColoringItemBalance > 0);
		}

		/// <summary>
		/// An invisible overlay blocks input while the features are triggered under a child view
		/// context.
		/// </summary>
		private async Task ShowFeaturePopupAsync(FeatureModel[] featureModels)
		{
			using (var childViewContext = ViewContext.CreateChild())
			using (_overlayFactory.Show(childViewContext, OverlaySettings.InvisibleOverlay))
			{
				await _featuredTriggeringSystem.TriggerAsync(featureModels, this, childViewContext);
			}
		}

		/// <summary>
		/// Unwraps the SaveUpDataModel response through the shared coloring communication helper,
		/// with this controller passed along.
		/// </summary>
		private Task<IOperationResult<T>> ProcessApiCallAsync<T>(Task<IOperationResult<SaveUpGame.Common.SaveUpDataModel<T>>> getDataOperationTask)
		{
			return ColoringCommunicationUtils.ProcessApiCallAsync(this, getDataOperationTask);
		}

		/// <summary>
		/// Cancels only the flow token, so the remaining flow steps stop while the controller
		/// itself keeps running, and reports that the editor failed to open.
		/// </summary>
		private void CancelShowing()
		{
			_flowTokenSource.Cancel();
			_coloringEventAggregator.DrawingEditorOpenFailed.Raise();
		}
	}
}
