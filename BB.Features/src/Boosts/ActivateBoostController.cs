/*
 * Drives the activate-boost popup: LoadViewAsync downloads the popup view and fills its sub-header
 * from the feature, and the action hooks wrap each ApiCall action with a spinner overlay. When an
 * ApiCall result arrives, the overlay is disposed, the result is bubbled up as an
 * InboxRedemptionResultReceivedEvent, and the controller continues its workflow. The overlay
 * handle is the only state kept between the start and result callbacks, so the start hook must run
 * before the result hook for the same call.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.GiftCenter.FeaturedSystem;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Boosts.Views;
using BB.MonosyneExt;
using BB.ScreenTracking;
using BB.Utils;
using Core;

namespace BB.Features.Boosts {
  public class ActivateBoostController : GenericFeatureController {
    private readonly IOverlayFactory _overlayFactory;
    private readonly ICreateResourceCommand _createResourceCommand;

    /// <summary>
    /// Spinner handle opened when an ApiCall action starts and disposed when its result comes back;
    /// it stays null until the first ApiCall.
    /// </summary>
    private IDisposable _loadingOverlay;

    public ActivateBoostController(
        FeatureControllerParameters parameters,
        IComponentsBinder binder,
        IFeaturedViewProvider featuredViewProvider,
        IShowPopupCommand showPopupCommand,
        IOverlayFactory overlayFactory,
        IFeatureWorkflowProcessor featureWorkflowProcessor,
        ICreateResourceCommand createResourceCommand,
        IScreenTracker screenTracker,
        IActionsBinder actionsBinder,
        Func<FeatureErrorContext, IFeatureBindingErrorHandler> bindingErrorHandlerFactory)
        : base(
            parameters, binder, featuredViewProvider, showPopupCommand, featureWorkflowProcessor, screenTracker,
            actionsBinder, bindingErrorHandlerFactory) {
      _overlayFactory = overlayFactory;
      _createResourceCommand = createResourceCommand;
    }

    /// <summary>
    /// Returns an empty result, meaning no view, when the download did not complete or the
    /// controller died while waiting; otherwise it returns the popup with its sub-header set.
    /// </summary>
    protected override async Task<OperationResult<IContentView>> LoadViewAsync(CancellationToken token) {
      var popup =
          await _createResourceCommand.ExecuteAsync<IActivateBoostPopup>(DownloadSettings.Default, token);
      // Checked right after the await, because the controller can be torn down while the resource
      // downloads, and a dead controller must not hand out a view.
      if (!IsControllerAlive) {
        return new OperationResult<IContentView>(); 
      }

      if (!popup.IsCompleted) return new OperationResult<IContentView>();

      var view = popup.Result;
      view.SubHeaderText = Feature.SubHeader;
      return new OperationResult<IContentView>(view);
    }

    public override void OnActionHandlingStarting(ActionModel action) {
      if (action.Type == ActionType.ApiCall) {
        OnApiCallProcessingStarted();
      }
    }

    /// <summary>
    /// Only ApiCall actions close the spinner, matching OnActionHandlingStarting, which opens it
    /// for the same type.
    /// </summary>
    public override void OnActionResult(ActionModel action, IOperationResult result) {
      if (action.Type == ActionType.ApiCall) {
        OnApiCallProcessingFinished(result);
      }
    }

    private void OnApiCallProcessingStarted() {
      _loadingOverlay = _overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay);
    }

    /// <summary>
    /// The order matters: the overlay goes first so the spinner is gone before listeners react to
    /// the event, and Continue runs last to move the workflow on after the result is published.
    /// </summary>
    private void OnApiCallProcessingFinished(IOperationResult result) {
      _loadingOverlay?.DisposeIfNotNull();

      DispatchBubblingEvent(new InboxRedemptionResultReceivedEvent {
        Feature = Feature,
        Result = result
      });
      Continue();
    }

    protected override void TrackScreen() => TrackScreen("ActivateBoostPopup");
  }
}
