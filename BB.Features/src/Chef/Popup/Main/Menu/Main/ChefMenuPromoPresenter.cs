/*
 * Chooses which promotion the menu's banner and timer show for the session's current category, and
 * keeps the timer counting down. Initialize must run before UpdatePromotions or Dispose, because
 * it creates the countdown and both components from the canvas. UpdatePromotions picks one of
 * three cases. A locked category empties both, an unexpired extra dish reward takes over the
 * banner and the timer, and otherwise the timer follows the dish promos while the banner shows the
 * hot deal or the reward percent. The countdown pushes the remaining time into the timer on each
 * update and zero when it stops.
 */
using System;
using System.Linq;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Menu.Main
{
  internal class ChefMenuPromoPresenter : IChefMenuPromoPresenter
  {
    private readonly Func<ContainerNode, IChefMenuPromoBannerComponent> _bannerComponentFactory;
    private readonly Func<ContainerNode, IChefMenuPromoTimerComponent> _timerComponentFactory;
    private readonly ChefSession _chefSession;

    private Countdown _countdown;
    private IChefMenuPromoTimerComponent _timerComponent;
    private IChefMenuPromoBannerComponent _bannerComponent;

    public ChefMenuPromoPresenter(Func<ContainerNode, IChefMenuPromoBannerComponent> bannerComponentFactory, Func<ContainerNode, IChefMenuPromoTimerComponent> timerComponentFactory, ChefSession chefSession)
    {
      _bannerComponentFactory = bannerComponentFactory;
      _timerComponentFactory = timerComponentFactory;
      _chefSession = chefSession;
    }

    public void Initialize(ContainerNode canvas)
    {
      _countdown = new Countdown(canvas.GetFramePulse(), 1000, 1000);
      _countdown.Updated += OnCountdownUpdated;
      _countdown.Stopped += OnCountdownStopped;

      _bannerComponent = _bannerComponentFactory(canvas);
      _timerComponent = _timerComponentFactory(canvas);
    }

    public void Dispose()
    {
      // Handlers are detached before disposal, so the disposed countdown no longer calls back into
      // this presenter.
      _countdown.Updated -= OnCountdownUpdated;
      _countdown.Stopped -= OnCountdownStopped;
      _countdown.Dispose();
    }

    public void UpdatePromotions()
    {
      ChefTiersExtraDishRewardModel extraDishReward = _chefSession.UserTier.ExtraDishReward;
      CategoryModel category = _chefSession.CurrentCategory;
      // The lock check comes first, so a locked category hides promos even while an extra dish
      // reward is active.
      if (category.IsLocked)
      {
        _bannerComponent.Hide();
        _timerComponent.Empty();
      }
      else if (extraDishReward.EndTime > Time.Now)
      {
        ShowExtraDishRewardForLimitedTime(extraDishReward);
      }
      else
      {
        UpdateTimer(category);
        UpdateBanner(category, extraDishReward);
      }
    }

    private void UpdateBanner(CategoryModel category, ChefTiersExtraDishRewardModel extraDishReward)
    {
      if (category.AllDishesHavePromo)
      {
        ShowHotDealBanner();
      }
      else
      {
        _bannerComponent.Hide();
        // UpdateBanner is reached only when EndTime is already at or before now, so in practice a
        // nonzero Percent alone decides whether the reward banner shows.
        if (extraDishReward.EndTime <= Time.Now && extraDishReward.Percent != 0)
        {
          ShowExtraDishReward(extraDishReward);
        }
      }
    }

    private void UpdateTimer(CategoryModel category)
    {
      // Collects the end times of every dish promo, including ones that have already ended. For
      // example, if one promo ended an hour ago and another ends in two hours, Max picks the
      // second and the timer counts down to it. If all have ended, the timer is emptied and the
      // countdown stopped.
      var anyActivePromotions = category.Dishes
        .Where(d => d.Promo != null)
        .Select(d => d.Promo.EndTime)
        .ToArray();
      if (anyActivePromotions.Any())
      {
        var latestPromotion = anyActivePromotions.Max();
        if (latestPromotion > Time.Now)
        {
          ShowHotDealTimer(latestPromotion);
          return;
        }
      }

      _timerComponent.Empty();
      _countdown.Stop();
    }

    private void ShowHotDealTimer(DateTime promoMaxTime)
    {
      // The time is set right away, so the text is correct before the countdown's first update
      // arrives.
      _timerComponent.SetTime(promoMaxTime - Time.Now);
      _timerComponent.ShowHotDeal();
      _countdown.Start(promoMaxTime);
    }

    private void ShowHotDealBanner()
    {
      _bannerComponent.ShowHotDeal();
    }

    private void ShowExtraDishRewardForLimitedTime(ChefTiersExtraDishRewardModel extraDishReward)
    {
      _bannerComponent.ShowExtraDishReward(extraDishReward.Percent);
      _timerComponent.SetTime(extraDishReward.EndTime - Time.Now);
      _timerComponent.ShowExtraDishReward();
      _countdown.Start(extraDishReward.EndTime);
    }

    private void ShowExtraDishReward(ChefTiersExtraDishRewardModel extraDishReward)
    {
      _bannerComponent.ShowExtraDishReward(extraDishReward.Percent);
    }

    private void OnCountdownStopped(TimeSpan a)
    {
      _timerComponent.SetTime(TimeSpan.Zero);
    }

    private void OnCountdownUpdated(TimeSpan timeSpan)
    {
      _timerComponent.SetTime(timeSpan);
    }
  }
}
