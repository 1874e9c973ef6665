/*
 * Passes a dish cell's node and data to a set of reward presenters and one promo presenter.
 * SetupView forwards the node to all of them. SetData gives each reward presenter the dish's
 * rewards and gives the promo presenter the dish.
 */
using BB.Features.Chef.Popup.Common.Menu.Item;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Models.Rewards;
using BB.Utils;
using Monosyne.Scene.V3;
using System.Linq;

namespace BB.Features.Chef.Popup.Main.Menu.Kitchen.Item
{
    internal class ChefKitchenMenuDishViewPresenter : IChefKitchenMenuDishViewPresenter
    {
        private readonly IChefDishDisplayRewardPresenter[] _rewardPresenters;
        private readonly IChefMenuDishPromoPresenter _promoPresenter;
        
        public ChefKitchenMenuDishViewPresenter(IChefDishDisplayRewardPresenter[] rewardPresenters, IChefMenuDishPromoPresenter promoPresenter)
        {
            _rewardPresenters = rewardPresenters;
            _promoPresenter = promoPresenter;
        }
        
        /// <inheritdoc />
        public void SetupView(ContainerNode node)
        {
            _rewardPresenters.ForEach(p => p.SetupView(node));
            _promoPresenter.SetupView(node);
        }

        /// <inheritdoc />
        public void SetData(ChefMenuDishViewModel model)
        {
            // The rewards are copied into one array once, so each reward presenter receives the
            // same array instead of enumerating the sequence again.
            RewardModel[] rewards = model.Dish.Rewards.ToArray();

            _rewardPresenters.ForEach(p => p.SetData(rewards));
            _promoPresenter.SetData(model.Dish);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            _promoPresenter.Dispose();
        }
    }
}
