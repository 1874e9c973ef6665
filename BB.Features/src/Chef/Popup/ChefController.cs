/*
 * Runs one visit to the chef popup, from analytics on open to a typed result when it closes.
 * OnInitialize attaches three child controllers. OnStart opens the popup through the navigation
 * service, wires up its support services and awaits the full-screen show; when the show ends, it
 * completes with a close result. Chef events handled along the way can complete it earlier with a
 * maintenance, closed, unavailable or redirect result. OnStop undoes what OnStart set up, and
 * OnDispose releases the popup.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Download;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Events;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.LoadingMonitoring;
using BB.Features.Utils.Showing;
using BB.MonosyneExt;
using Core;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup
{
  internal class ChefController : ControllerWithResultBase<ChefControllerResult>
  {
    private readonly ChefSession _chefSession;
    private readonly ChefControllerParameters _parameters;
    private readonly IShowPopupCommand _showPopupCommand;
    private readonly IChefNavigationHolder _chefNavigationHolder;
    private readonly IChefAnalytics _analytics;
    private readonly ICreateControllerCommand _createControllerCommand;
    private readonly IChefTutorialStepsHolder _tutorialStepsHolder;
    private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;
    private readonly IChefPlaceholderResolver _chefPlaceholderResolver;
    private readonly IChefNavigationService _navigationService;
    private readonly Func<ChefShowingBehaviorFactory> _showingBehaviorFactory;
    private readonly Features.Analytics.GameInstrumentation.Video.IVideoPlayerInstrumentationRegister _videoPlayerInstrumentationRegister;
    private readonly Features.Analytics.GameInstrumentation.Video.IVideoPlayerAdditionalInstrumentationFactory _videoPlayerAdditionalInstrumentationFactory;
    private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;
    /// <summary>
    /// Null until the navigation service opens the popup, so OnDispose uses DisposeIfNotNull for a
    /// visit that never opened.
    /// </summary>
    private IChefPopup _popup;
    /// <summary>
    /// Set only on a successful open and released in OnStop; null otherwise.
    /// </summary>
    private IDisposable _videoPlayerInstrumentationRegistration;

    public ChefController(
      ChefSession chefSession,
      ChefControllerParameters parameters,
      IShowPopupCommand showPopupCommand,
      IChefNavigationHolder chefNavigationHolder,
      IChefTutorialStepsHolder tutorialStepsHolder,
      IChefAnalytics analytics,
      ICreateControllerCommand createControllerCommand,
      IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository,
      IChefPlaceholderResolver chefPlaceholderResolver,
      IChefNavigationService navigationService,
      Func<ChefShowingBehaviorFactory> showingBehaviorFactory,
      Features.Analytics.GameInstrumentation.Video.IVideoPlayerInstrumentationRegister videoPlayerInstrumentationRegister,
      Features.Analytics.GameInstrumentation.Video.IVideoPlayerAdditionalInstrumentationFactory videoPlayerAdditionalInstrumentationFactory,
      LoadingMonitoringEventAggregator loadingMonitoringEventAggregator)
    {
      this._chefSession = chefSession;
      this._parameters = parameters;
      this._showPopupCommand = showPopupCommand;
      this._chefNavigationHolder = chefNavigationHolder;
      this._analytics = analytics;
      this._createControllerCommand = createControllerCommand;
      this._tutorialStepsHolder = tutorialStepsHolder;
      this._featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
      this._chefPlaceholderResolver = chefPlaceholderResolver;
      this._navigationService = navigationService;
      this._showingBehaviorFactory = showingBehaviorFactory;
      this._videoPlayerInstrumentationRegister = videoPlayerInstrumentationRegister;
      this._videoPlayerAdditionalInstrumentationFactory = videoPlayerAdditionalInstrumentationFactory;
      this._loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
    }

    protected override void OnInitialize()
    {
      // The data update, lazy loading and pantry pass request controllers are attached as children
      // of this controller before OnStart runs, with no setup callback.
      this._createControllerCommand.CreateAndAddController<ChefDataUpdateController>((ControllerBase) this, (Action<ChefDataUpdateController>) null);
      this._createControllerCommand.CreateAndAddController<ChefLazyLoadingController>((ControllerBase) this, (Action<ChefLazyLoadingController>) null);
      this._createControllerCommand.CreateAndAddController<ChefPantryPassRequestsController>((ControllerBase) this, (Action<ChefPantryPassRequestsController>) null);
    }

    protected override async void OnStart()
    {
      // The opened event is sent before the popup exists, so it is recorded even if opening fails.
      // Its indicator comes from the featured docks badge data for this chef session.
      this._analytics.SendOpened(this._chefSession.Id, this._parameters.Source, ChefIndicatorResolver.ResolveFromFeaturedDocksData(this._featuredDocksBadgeDataRepository.Get(ItemType.Chef, this._chefSession.Id)));
      // Setting the dish source before the open lets anything built during the open read how the
      // chef was reached.
      this._chefSession.DishSource = ChefDishOpenSourceResolver.ResolveFromChefOpenSource(this._parameters.Source);
      IOperationResult<IChefPopup> operationResult = await this._navigationService.OpenChefAsync(this, this._parameters.LinkAction);
      // If the open does not complete, nothing here calls Complete, so the controller ends only
      // through a handled chef event or outside control.
      if (operationResult.IsCompleted)
      {
        BB.Features.LoadingMonitoring.FeaturesLoadingMonitoringHelper.TrackFeatureOpened("chef", this.Canvas, this._loadingMonitoringEventAggregator);
        this._popup = operationResult.Result;
        // The placeholder resolver needs the popup content, so it can start only after the popup
        // is stored. OnStop deinitializes it.
        this._chefPlaceholderResolver.Initialize(this._popup.Content);
        this._videoPlayerInstrumentationRegistration = this._videoPlayerInstrumentationRegister.RegisterExclusiveInstrumentation(this._videoPlayerAdditionalInstrumentationFactory);
        // The open animation is skipped while tutorial steps are pending. The shown callback
        // registers the back-button action only once the popup is on screen. The await lasts until
        // the popup closes.
        await this._showPopupCommand.ShowPopupAsync<Monosyne.Unit>((BB.Assets.IContentViewWithResult<Monosyne.Unit>) this._popup, this.ViewContext, this.StopToken, ((ShowingBehaviorFactory) this._showingBehaviorFactory().WithFullScreen().WithOpenAnimation(!this._tutorialStepsHolder.HasSteps)).WithShownCallback(new Func<Task>(this.AddActionToNavigationStackAsync)).Create());
        // A normal close carries ActionModel.Empty, so HasPostponedAction on the result is false.
        this.Complete((ChefControllerResult) new CloseChefControllerResult((System.Collections.Generic.IEnumerable<ChefImpressionEventType>) this._chefSession.GetHappenedEvents(), ActionModel.Empty));
      }
    }

    protected override void OnStop()
    {
      // A closed event is sent only when navigation reached a known page.
      if (this._chefNavigationHolder.CurrentPage != ChefPage.Unknown)
        this._analytics.SendClosed(this._chefSession.Id, this._chefNavigationHolder.CurrentPage);
      this._videoPlayerInstrumentationRegistration.DisposeIfNotNull();
      this._chefPlaceholderResolver.Deinitialize();
    }

    protected override void OnDispose() => this._popup.DisposeIfNotNull();

    protected override bool HandleEvent(IEvent e)
    {
      // Only ChefEvent instances are handled here. Any other event goes to the base handler.
      return e is ChefEvent e1 ? this.HandleChefEvent(e1) : base.HandleEvent(e);
    }

    private bool HandleChefEvent(ChefEvent e)
    {
      // Each matched event completes the controller and returns true to mark the event as
      // consumed. An unknown ChefEvent returns false.
      switch (e)
      {
        case ChefUnderMaintenanceEvent _:
          this.Complete(ChefControllerResult.ChefUnderMaintenance);
          return true;
        case ChefIsClosedEvent _:
          this.Complete(ChefControllerResult.ChefIsClosed);
          return true;
        case ChefUnavailableEvent _:
          this.Complete(ChefControllerResult.Unavailable);
          return true;
        case CloseChefWithRedirectEvent withRedirectEvent:
          this.HandleCloseChefWithRedirect(withRedirectEvent.Action);
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Unlike a normal close, the redirect's action becomes the postponed action, so the caller can
    /// run it after the chef closes.
    /// </summary>
    private void HandleCloseChefWithRedirect(ActionModel action) => this.Complete((ChefControllerResult) new CloseChefControllerResult((System.Collections.Generic.IEnumerable<ChefImpressionEventType>) this._chefSession.GetHappenedEvents(), action));

    private Task AddActionToNavigationStackAsync()
    {
      // Sent as a diving event down the controller hierarchy; the returned completed task
      // satisfies the async callback signature.
      this.DispatchDivingEvent((IEvent) RegisterBackButtonActionEvent.Default);
      return Task.CompletedTask;
    }
  }
}
