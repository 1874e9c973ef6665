/*
 * Keeps the top-panel boosts widget visible only while some active boost is both non-transient and
 * available in the store, and opens the store's boosts tab when the widget is clicked. OnStart
 * subscribes to the boosts manager's activation and expiry events and publishes the view in the
 * shared views holder. OnStop detaches both handlers and clears the holder before the base stop
 * runs. Activation can only show the widget, while expiry recomputes visibility from the manager's
 * whole active list.
 */
using BB.Assets;
using BB.Features.Boosts;
using BB.Features.Boosts.Models;
using BB.Features.Events;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;
using BB.Features.TopPanel.Widgets.Boosts.Views;
using BB.Features.TopPanel.Widgets.Common;
using BB.Features.TopPanel.Widgets.Decorations;
using BB.Features.TopPanel.Widgets.Decorations.Common;
using BB.Features.VisitAnimator;
using System.Linq;

namespace BB.Features.TopPanel.Widgets.Boosts
{
  public class BoostsWidgetController : WidgetWithDecorationsController<IBoostsWidgetView>
  {
    private readonly IBoostsManager _manager;
    private readonly IVisitAnimator<IBoostsWidgetView> _visitAnimator;
    private readonly IWidgetViewsHolder _viewsHolder;

    protected override WidgetsSupportingDecorations WidgetType => WidgetsSupportingDecorations.Boosts;

    protected override void OnStart()
    {
      base.OnStart();

      _manager.BoostActivated += OnBoostActivated;
      _manager.BoostExpired += OnBoostExpired;
      // Other code reads the live view from this shared holder; OnStop resets it to null.
      _viewsHolder.BoostsWidget = View;
    }


    protected override void OnStop()
    {
      _manager.BoostActivated -= OnBoostActivated;
      _manager.BoostExpired -= OnBoostExpired;
      _viewsHolder.BoostsWidget = null;
      base.OnStop();
    }


    /// <summary>
    /// The view argument is unused; UpdateView works on View and covers boosts that were already
    /// active before the handlers were attached.
    /// </summary>
    protected override void InitializeView(IBoostsWidgetView view)
    {
      UpdateView();
    }

    protected override void OnClicked()
    {
      DispatchBubblingEvent(
        new OpenStoreEvent(
          StoreTab.Boosts,
          StoreOpeningContext.CreateWithoutContext(StoreSourceType.TopPanelClicked)));
    }

    /// <summary>
    /// Activation only ever shows the widget; a transient boost or one not in the store leaves the
    /// current visibility unchanged.
    /// </summary>
    private async void OnBoostActivated(BoostModel boost)
    {
      if (!boost.Transient && boost.AvailableInStore)
      {
        View.SetActive(true);
        View.Animate();
        if (_visitAnimator.HasAnimation)
        {
          await _visitAnimator.PlayAsync(View);
        }
      }
    }


    /// <summary>
    /// Expiry can't simply hide the widget, because other qualifying boosts may still be active.
    /// </summary>
    private void OnBoostExpired(BoostModel boost)
    {
      UpdateView();
    }

    private void UpdateView()
    {
      // Same filter as OnBoostActivated, e.g. active boosts [transient, non-transient in store]
      // gives visible, while only transient ones give hidden.
      bool foundActive = _manager.GetActiveBoosts().Any(b => !b.Transient && b.AvailableInStore);
      View.SetActive(foundActive);
    }


    public BoostsWidgetController(
      IUiFactory uiFactory,
      IBoostsManager manager,
      IVisitAnimator<IBoostsWidgetView> visitAnimator,
      IWidgetViewsHolder viewsHolder,
      IBoostsWidgetViewPathResolver pathResolver,
      IWidgetsDecorationsProvider widgetsDecorationsProvider,
      IWidgetDecorationCarouselPresenter widgetDecorationCarouselPresenter,
      IBoostsWidgetDecorationControllerFactory[] decorationControllerFactories) : base(uiFactory, pathResolver, widgetsDecorationsProvider, widgetDecorationCarouselPresenter, decorationControllerFactories)
    {
      _manager = manager;
      _visitAnimator = visitAnimator;
      _viewsHolder = viewsHolder;
    }
  }
}
