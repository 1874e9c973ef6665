/*
 * Decides, for each dish, whether its credits reward animation runs. SetupView must come before
 * SetData, which throws otherwise. SetData records whether the dish has an extra dish reward and
 * whether its promo's original rewards include credits. AnimatePromo plays only with such a promo,
 * ToAnimationMode switches only if either flag is set, and ToStaticMode always switches.
 */
using System;
using System.Linq;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Models.Rewards;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
  internal class ChefDishPromoCreditsAnimationPresenter : IChefDishPromoRewardAnimationPresenter
  {
    private readonly Func<ContainerNode, IChefDishPromoCreditsAnimationComponent> _componentFactory;
    private IChefDishPromoCreditsAnimationComponent _component;
    private bool _hasExtraDishReward;

    protected bool HasPromo { get; private set; }

    public ChefDishPromoCreditsAnimationPresenter(Func<ContainerNode, IChefDishPromoCreditsAnimationComponent> componentFactory)
    {
      _componentFactory = componentFactory;
    }

    public virtual void SetupView(ContainerNode node)
    {
      _component = _componentFactory(node);
    }

    public virtual void SetData(DishModel dish)
    {
      if (_component == null)
      {
        throw new InvalidOperationException("SetupView was never called.");
      }

      _hasExtraDishReward = dish.ExtraDishReward != null;
      // A promo whose original rewards include no credits counts as no promo here.
      HasPromo = dish.Promo != null &&
                 dish.Promo.OriginalRewards.Any(r => r.Type == RewardType.Credits);
      if (!HasPromo)
      {
        // Without a credits promo, the original amount shown is the first credits entry in the
        // dish's rewards. First throws if the dish has no credits reward.
        var reward = dish.Rewards.First(r => r.Type == RewardType.Credits).Amount;
        _component.SetupOriginalReward(reward);
      }
    }

    public void AnimatePromo()
    {
      if (HasPromo)
      {
        _component.AnimatePromo();
      }
    }

    public void ToAnimationMode()
    {
      if (HasPromo || _hasExtraDishReward)
      {
        _component.ToAnimationMode();
      }
    }

    public void ToStaticMode()
    {
      _component.ToStaticMode();
    }
  }
}
