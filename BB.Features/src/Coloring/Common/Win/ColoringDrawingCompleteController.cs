/*
 * Runs the steps that follow a finished drawing as one cancellable Flow. In order, these are an
 * optional submit request popup, the server submit behind a spinner, the completed popup with its
 * share checkbox, an optional share, reward handling and an optional paint-again popup. The submit
 * result is kept in _data and later steps read it. When the flow ends, the controller completes
 * with _data if the submit succeeded and cancels otherwise. Any step can stop the rest through
 * CancelFlow, which cancels the linked flow token. Music playback is registered once, at the first
 * popup, and released in OnStop together with the token source.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Coloring.Common.Communication.Services;
using BB.Features.Coloring.Common.Models;
using BB.Features.Coloring.Common.Models.Drawing;
using BB.Features.Coloring.Common.Resources;
using BB.Features.Coloring.Common.Utils;
using BB.Features.Coloring.Common.Win.Views;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Feed;
using BB.Features.Infra.Coordinators;
using BB.Features.Rewards;
using BB.Features.Communication;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using XLog;

namespace BB.Features.Coloring.Common.Win
{
	internal class ColoringDrawingCompleteController : ControllerWithResultBase<ColoringSubmitDrawingModel>
    {
        /// <summary>
        /// IsRecompletable is filled from the ignoreCompletedStatus argument and decides whether
        /// the paint-again popup is shown. ShouldShowSubmitRequest decides whether the submit
        /// request popup is shown.
        /// </summary>
        public class Parameters
        {
            public readonly int DrawingId;
            public readonly int DrawingThemeId;
            public readonly bool IsRecompletable;
            public readonly ColoringDrawingAreaModel[] Areas;
            public readonly bool ShouldShowSubmitRequest;

            public Parameters(int drawingId, int drawingThemeId, bool ignoreCompletedStatus, ColoringDrawingAreaModel[] areas, bool shouldShowSubmitRequest)
            {
                DrawingId = drawingId;
                DrawingThemeId = drawingThemeId;
                IsRecompletable = ignoreCompletedStatus;
                Areas = areas;
                ShouldShowSubmitRequest = shouldShowSubmitRequest;
            }
        }

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(ColoringDrawingCompleteController));

        private readonly Parameters _parameters;
        private readonly IColoringViewFactory _coloringViewFactory;
        private readonly IColoringDataContext _coloringDataContext;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IColoringCommunicationService _coloringCommunicationService;
        private readonly IRewardsHandler _rewardsHandler;
		private readonly IErrorHandler _errorHandler;
        private readonly IMusicCoordinator _musicCoordinator;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly Analytics.IColoringAnalytics _coloringAnalytics;
        private readonly AuthenticatedSession _authenticatedSession;

        /// <summary>
        /// This source is linked to StopToken, so stopping the controller cancels the flow.
        /// CancelFlow can also cancel the flow alone without stopping the controller.
        /// </summary>
        private CancellationTokenSource _flowTokenSource;
        /// <summary>
        /// Stays null until SubmitAsync succeeds. The steps after submit dereference it, so they
        /// depend on the submit having run successfully.
        /// </summary>
        private ColoringSubmitDrawingModel _data;
        /// <summary>
        /// Created lazily by RegisterMusicPlayback and disposed in OnStop.
        /// </summary>
        private IMusicPlaybackRegistration _musicRegistration;

        public ColoringDrawingCompleteController(
            Parameters parameters,
            IColoringViewFactory coloringViewFactory,
            IColoringDataContext coloringDataContext,
            IShowPopupCommand showPopupCommand,
            IColoringCommunicationService coloringCommunicationService,
			IRewardsHandler rewardsHandler,
            IErrorHandler errorHandler,
            IMusicCoordinator musicCoordinator,
            IOverlayFactory overlayFactory,
            IFeedpostSharingCommand feedpostSharingCommand,
            Analytics.IColoringAnalytics coloringAnalytics,
            AuthenticatedSession authenticatedSession)
        {
            _parameters = parameters;
            _coloringViewFactory = coloringViewFactory;
            _coloringDataContext = coloringDataContext;
            _showPopupCommand = showPopupCommand;
            _coloringCommunicationService = coloringCommunicationService;
            _rewardsHandler = rewardsHandler;
            _errorHandler = errorHandler;
            _musicCoordinator = musicCoordinator;
            _overlayFactory = overlayFactory;
            _feedpostSharingCommand = feedpostSharingCommand;
            _coloringAnalytics = coloringAnalytics;
            _authenticatedSession = authenticatedSession;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // Set by the completed popup's after-show callback and read later by the share step's
            // condition.
            var isDrawingShareChecked = false;

            _flowTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);

            // The share condition is a delegate, unlike the plain bool conditions, so it can read
            // isDrawingShareChecked and _data after the earlier steps have set them. Sharing needs
            // three things together: session support, the user's checkbox and a non-empty
            // feedpost.
            await new Core.Utils.Flow(_flowTokenSource.Token, "ColoringDrawingCompleteController")
                .WithTask(ShowSubmitRequestPopupViewAsync, _parameters.ShouldShowSubmitRequest, "ShowSubmitRequestPopupViewAsync")
                .WithTask(SubmitAsync, "SubmitAsync")
                .WithTask(() => 
                {
                    return ShowDrawingCompletedPopupViewAsync(v => { isDrawingShareChecked = v.IsShareChecked; });
                }, "ShowDrawingCompletedPopupViewAsync")
                .WithTask(ShareDrawingAsync, () => _authenticatedSession.SupportsSharing 
                                                  && isDrawingShareChecked
                                                  && !_data.DrawingRewardsFeedpost.IsEmpty, "ShareDrawingAsync")
                .WithTask(HandleRewardsAsync, "HandleRewardsAsync")
                .WithTask(ShowPaintAgainPopupViewAsync, _parameters.IsRecompletable, "ShowPaintAgainPopupViewAsync")
                .Run();

            // _data is set only by a successful submit, and a later CancelFlow does not clear it.
            // So if a popup fails to load after the submit, the controller still completes with
            // the submitted data. If the submit was cancelled, _data is null and the controller
            // cancels.
            if (_data != null)
            {
                Complete(_data);
            }
            else
            {
                Cancel();
            }
        }

        /// <summary>
        /// Both cleanups happen on stop. The music registration may still be null if no popup was
        /// reached.
        /// </summary>
        protected override void OnStop()
        {
            _musicRegistration.DisposeIfNotNull();
            _flowTokenSource.Dispose();
        }

        protected override void OnDispose()
        {
        }

        private Task ShowSubmitRequestPopupViewAsync()
        {
            // The first popup shown registers music playback. The completed popup calls the same
            // method, and it does nothing if playback is already registered.
            RegisterMusicPlayback();

            return ShowPopupViewAsync<IColoringSubmitRequestPopupView>(() =>
            {
                return _coloringViewFactory.CreateSubmitRequestPopupViewAsync(_coloringDataContext.ThemeId, StopToken);
            });
        }

        private async Task SubmitAsync()
        {
            // The spinner overlay is disposed when the using block ends, including on the early
            // return after a cancelled call.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                var request = _coloringCommunicationService.SubmitDrawingAsync(_coloringDataContext.ColoringId, _parameters.DrawingId, _parameters.Areas, ViewContext, StopToken);
                var result = await this.ProcessApiCallAsync(request);
                // A cancelled API result logs the message and stops the whole flow. _data stays
                // null, so OnStart then calls Cancel.
                if (result.IsCancelled)
                {
                    CancelFlow("Submit was failed.");
                    return;
                }
                _data = result.Result;
            }
        }

        private Task ShowDrawingCompletedPopupViewAsync(Action<IColoringDrawingCompletedPopupView> afterShowAction)
        {
            RegisterMusicPlayback();
            // Uses the same check as the share step minus the user's checkbox, so the popup offers
            // sharing only when a share could actually run.
            var isSharingEnabled = _authenticatedSession.SupportsSharing && !_data.DrawingRewardsFeedpost.IsEmpty;
            return ShowPopupViewAsync<IColoringDrawingCompletedPopupView>(() =>
            {
                return _coloringViewFactory.CreateDrawingCompletedPopupViewAsync(_coloringDataContext.ThemeId, _parameters.DrawingThemeId, _parameters.Areas, _data.DrawingCompleteRewardViews, isSharingEnabled, StopToken);
            }, afterShowAction);
        }

        private Task HandleRewardsAsync()
        {
            // The reward ids come from the submit result and are handed to the rewards handler
            // with the no-visualization settings.
            return _rewardsHandler.HandleAsync(this, _data.DrawingCompleteRewardIds, RewardsHandlerSettings.SaveUpNoVisualizationRewardsHandlerSettings, ViewContext);
        }

        private async Task ShareDrawingAsync()
        {
            // The share is reported to analytics only when the sharing command returns true.
            if(await _feedpostSharingCommand.ExecuteAsync(this, _data.DrawingRewardsFeedpost))
            {
                _coloringAnalytics.ReportShareFromPopup(_data.GameData.ColoringId, _data.Drawing.Id);
            }            
        }

        private Task ShowPaintAgainPopupViewAsync()
        {
            return ShowPopupViewAsync<IColoringPaintAgainPopupView>(() => 
            {
                return _coloringViewFactory.CreatePaintAgainPopupViewAsync(_coloringDataContext.ThemeId, StopToken);
            });
        }

        /// <summary>
        /// Each popup gets its own child view context, which is disposed after the popup finishes.
        /// If the view factory fails or is cancelled, an error popup is shown first and then the
        /// flow is cancelled. The after-show callback and the analytics report run only when the
        /// show result says it can be handled, and only inside a block on the child context.
        /// </summary>
        private async Task ShowPopupViewAsync<TView>(Func<Task<IOperationResult<TView>>> viewFactory, Action<TView> afterShowAction = null)
            where TView : IContentViewWithResult<Monosyne.Unit>
        {
            using (var childViewContext = ViewContext.CreateChild())
            {
                var factoryResult = await viewFactory();
                if (factoryResult.IsFailedOrCancelled())
                {
                    await LogAndShowResourcesLoadErrorPopupAsync($"Can't load popup view! ({typeof(TView)})");
                    // No message is passed here because the failure has already been reported
                    // through the error popup.
                    CancelFlow();
                    return;
                }

				var showResult = await _showPopupCommand.ShowAsync(
					this,
					factoryResult.Result,
					ControllerOperations.Show.BlockingHide(_flowTokenSource));

				if (showResult.CanHandle)
				{
					using (childViewContext.Block("On complete from view: " + typeof(TView).Name))
					{
						afterShowAction?.Invoke(factoryResult.Result);
                        _coloringAnalytics.Report(showResult);
					}
				}
            }
        }

        /// <summary>
        /// Does nothing once the controller is dead. It logs only a non-null, non-empty message,
        /// and then cancels the flow token.
        /// </summary>
        private void CancelFlow(string errorMessage = null)
        {
            if (IsControllerDead)
            {
                return;
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                Log.Error(errorMessage);
            }

            _flowTokenSource.Cancel();
        }

        /// <summary>
        /// The null check makes the two popups that call this share one registration instead of
        /// registering twice.
        /// </summary>
        private void RegisterMusicPlayback()
        {
            if (_musicRegistration == null)
            {
                _musicRegistration = _musicCoordinator.RegisterUncontrolledPlayback();
            }
        }

		private async Task LogAndShowResourcesLoadErrorPopupAsync(string message)
		{
			using (var childViewContext = ViewContext.CreateChild())
			{
				// The error is reported under ColoringLoadResourcesError with its own child view
				// context, which is disposed once the error popup has been handled.
				await _errorHandler.HandleWithErrorPopupAsync(new ReportableError(Errors.ColoringLoadResourcesError, message), childViewContext, StopToken);
			}
		}
    }
}
