/*
 * Shows a dish promo's original credits reward through a component built by the injected factory;
 * SetupView must be called before SetData.
 */
using Monosyne.Scene.V3;
using System;
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.Popup.Common.Presenters
{
    internal class ChefDishPromoCreditsPresenter : IChefDishPromoRewardPresenter
    {
        private readonly Func<ContainerNode, IChefDishPromoCreditsComponent> _componentFactory;
        private IChefDishPromoCreditsComponent _component;

        public ChefDishPromoCreditsPresenter(Func<ContainerNode, IChefDishPromoCreditsComponent> componentFactory)
        {
            _componentFactory = componentFactory;
        }
        
        public void SetupView(ContainerNode node)
        {
            // Calling this again replaces the component, so later SetData calls affect only the
            // newest node.
            _component = _componentFactory(node);
        }

        public void SetData(Domain.Models.DishPromoModel promo)
        {
            if (_component == null) throw new InvalidOperationException("SetupView was never called.");

            // A null promo, or one without a credits reward, hides the promo; if there are several
            // credits rewards, only the first is shown.
            var promoCredits = promo?.OriginalRewards.FirstOrDefault(r => r.Type == RewardType.Credits);

            if (promoCredits != null)
                _component.ShowPromo(promoCredits.Amount);
            else
                _component.HidePromo();
        }
    }
}
