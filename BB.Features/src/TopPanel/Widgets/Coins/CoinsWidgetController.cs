/*
 * Drives the top-panel coins widget: it shows the user's coin balance, animates increases and
 * opens the store's coins tab on click. OnStart publishes the view in the shared views holder,
 * points the balance placeholder at the coin node and subscribes to balance changes. OnStop
 * reverses each of these before the base stop. Changes flow from the coins event producer into
 * OnChanged, which counts up positive differences through the view and the visit animator and then
 * writes the final total.
 */
using BB.Assets;
using BB.Features.Communication;
using BB.Features.Events;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;
using BB.Features.TopPanel.Widgets.Coins.Views;
using BB.Features.TopPanel.Widgets.Common;
using BB.Features.TopPanel.Widgets.Decorations;
using BB.Features.TopPanel.Widgets.Decorations.Common;
using BB.Features.User.Inventory.Coins;
using BB.Features.Utils;
using BB.Features.VisitAnimator;
using System;

namespace BB.Features.TopPanel.Widgets.Coins
{
  public class CoinsWidgetController : WidgetWithDecorationsController<ICoinsWidgetView>
  {
    private readonly GameSession _session;
    private readonly ICoinsEventProducer _eventProducer;
    private readonly IVisitAnimator<ICoinsWidgetView> _visitAnimator;
    private readonly IBalancePlaceholder _balancePlaceholder;
    private readonly IWidgetViewsHolder _viewsHolder;


    public CoinsWidgetController(
      IUiFactory uiFactory,
      ICoinsEventProducer eventProducer,
      IVisitAnimator<ICoinsWidgetView> visitAnimator,
      GameSession session,
      IBalancePlaceholder balancePlaceholder,
      IWidgetViewsHolder viewsHolder,
      ICoinsWidgetViewPathResolver pathResolver,
      IWidgetsDecorationsProvider widgetsDecorationsProvider,
      IWidgetDecorationCarouselPresenter widgetDecorationCarouselPresenter) :
      base(uiFactory, pathResolver, widgetsDecorationsProvider, widgetDecorationCarouselPresenter, Array.Empty<IWidgetDecorationControllerFactory>())
    {
      _session = session;
      _balancePlaceholder = balancePlaceholder;
      _viewsHolder = viewsHolder;
      _eventProducer = eventProducer;
      _visitAnimator = visitAnimator;
    }


    protected override WidgetsSupportingDecorations WidgetType => WidgetsSupportingDecorations.Coins;

    protected override void OnStart()
    {
      base.OnStart();
      _viewsHolder.CoinsWidget = View;
      _balancePlaceholder.SetTarget(View.CoinView);
      _eventProducer.Changed += OnChanged;
    }


    protected override void OnStop()
    {
      _viewsHolder.CoinsWidget = null;
      _balancePlaceholder.ResetTarget(View.CoinView);
      _eventProducer.Changed -= OnChanged;
      base.OnStop();
    }


    protected override void InitializeView(ICoinsWidgetView view)
    {
      view.Amount = _session.UserInventory.Coins;
      // The "more in" text starts hidden.
      view.MoreInVisible = false;
    }

    protected override void OnClicked()
    {
      DispatchBubblingEvent(
        new OpenStoreEvent(
          StoreTab.Coins,
          StoreOpeningContext.CreateWithoutContext(StoreSourceType.TopPanelClicked)));
    }

    /// <summary>
    /// Zero or negative changes skip the animation. For example, 500 to 300 sets 300 at once, while
    /// 300 to 500 animates an increment of 200 starting from 300.
    /// </summary>
    private async void OnChanged(long current, long previous)
    {
      long amount = current - previous;
      if (amount > 0)
      {
        await View.IncrementAsync(previous, amount, _visitAnimator);
      }

      // Set after the await so the label ends on the exact current value; the animator's pending
      // work is then cancelled.
      View.Amount = current;
      _visitAnimator.Cancel();
    }
  }
}
