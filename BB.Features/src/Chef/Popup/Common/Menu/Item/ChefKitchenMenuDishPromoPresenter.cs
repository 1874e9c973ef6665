/*
 * Presents a dish's promo in a menu item by combining one banner component with several promo
 * reward presenters. SetupView must run before SetData or Dispose. It creates the banner component
 * from the view and hands the view to each reward presenter. SetData then passes the dish's promo
 * to every reward presenter and the whole dish to the banner.
 */
using System;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Common.Menu.Item
{
    internal class ChefKitchenMenuDishPromoPresenter : IChefMenuDishPromoPresenter
    {
        private readonly IChefDishPromoRewardPresenter[] _promoRewardPresenters;
        private readonly Func<ContainerNode, IChefMenuDishPromoBannerComponent> _componentFactory;
        private IChefMenuDishPromoBannerComponent _component;
        
        public ChefKitchenMenuDishPromoPresenter(Func<ContainerNode, IChefMenuDishPromoBannerComponent> componentFactory, IChefDishPromoRewardPresenter[] promoRewardPresenters)
        {
            _componentFactory = componentFactory;
            _promoRewardPresenters = promoRewardPresenters;
        }

        public void SetData(DishModel model)
        {
            _promoRewardPresenters.ForEach(p => p.SetData(model.Promo));
            _component.UpdatePromo(model);
        }

        public void SetupView(ContainerNode view)
        {
            _component = _componentFactory(view);
            _promoRewardPresenters.ForEach(p => p.SetupView(view));
        }

        public void Dispose()
        {
            _component.Dispose();
        }
    }
}
