/*
 * Shows a dish promo's original chef tier points reward through a component from the injected
 * factory; SetupView has to run before SetData, which throws otherwise.
 */
using Monosyne.Scene.V3;
using System;
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.Popup.Common.Presenters
{
    internal class ChefDishPromoTierPointsPresenter : IChefDishPromoRewardPresenter
    {
        private readonly Func<ContainerNode, IChefDishPromoTierPointsComponent> _componentFactory;
        private IChefDishPromoTierPointsComponent _component;

        public ChefDishPromoTierPointsPresenter(Func<ContainerNode, IChefDishPromoTierPointsComponent> componentFactory)
        {
            _componentFactory = componentFactory;
        }
        
        public void SetupView(ContainerNode node)
        {
            // A later call replaces the component.
            _component = _componentFactory(node);
        }

        public void SetData(Domain.Models.DishPromoModel promo)
        {
            if (_component == null) throw new InvalidOperationException("SetupView was never called.");

            // A null promo, or one with no ChefTierPoints reward, leads to HidePromo; if there are
            // several, only the first one's amount is shown.
            var promoTierPoints = promo?.OriginalRewards.FirstOrDefault(r => r.Type == RewardType.ChefTierPoints);

            if (promoTierPoints != null)
                _component.ShowPromo(promoTierPoints.Amount);
            else
                _component.HidePromo();
        }
    }
}
