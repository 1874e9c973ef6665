/*
 * Presents one main-menu dish cell. SetupView binds the reward presenters, the promo presenter and
 * the extra-reward component to the cell node and subscribes to the extra-reward animation events.
 * SetData then pushes the dish's rewards, promo and extra reward into them and picks the promo
 * presenter's mode. SetupView has to run before SetData, which uses the component SetupView
 * creates, and before the event handlers run, since they read the stored node and view model.
 * Dispose removes both subscriptions and disposes the promo presenter.
 */
using System.Linq;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Menu.Item;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
    internal class ChefMainMenuDishViewPresenter : IChefMainMenuDishViewPresenter
    {
        private readonly System.Func<ContainerNode, IChefMainMenuDishExtraRewardComponent> _componentFunc;
        private readonly IChefDishDisplayRewardPresenter[] _rewardPresenters;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly ChefSession _chefSession;
        private readonly IChefMainMenuDishPromoPresenter _promoPresenter;
        private IChefMainMenuDishExtraRewardComponent _extraDishRewardComponent;
        private ChefMenuDishViewModel _viewModel;
        private AbstractNode _viewContent;

        public ChefMainMenuDishViewPresenter(
            System.Func<ContainerNode, IChefMainMenuDishExtraRewardComponent> componentFunc,
            IChefDishDisplayRewardPresenter[] rewardPresenters,
            ChefEventAggregator eventAggregator,
            ChefSession chefSession,
            IChefMainMenuDishPromoPresenter promoPresenter)
        {
            _componentFunc = componentFunc;
            _rewardPresenters = rewardPresenters;
            _eventAggregator = eventAggregator;
            _chefSession = chefSession;
            _promoPresenter = promoPresenter;
        }

        public void SetupView(ContainerNode node)
        {
            _viewContent = node;

            _rewardPresenters.ForEach(p => p.SetupView(node));

            _promoPresenter.SetupView(node);
            _extraDishRewardComponent = _componentFunc(node);

            // Both subscriptions are removed in Dispose.
            _eventAggregator.ExtraDishRewardAnimationStarted.Subscribe(OnExtraDishRewardAnimationStarted);
            _eventAggregator.PlayExtraDishRewardAnimation.Subscribe(OnPlayExtraDishRewardAnimationAsync);
        }

        public void SetData(ChefMenuDishViewModel model)
        {
            _viewModel = model;

            // Rewards are materialized into one array that every reward presenter receives.
            var rewards = model.Dish.Rewards.ToArray();
            _rewardPresenters.ForEach(p => p.SetData(rewards));

            _promoPresenter.SetData(model.Dish);
            _extraDishRewardComponent.SetData(model.Dish.ExtraDishReward);

            // A pending extra-reward animation takes precedence: the promo only enters animation
            // mode and is animated later by OnPlayExtraDishRewardAnimationAsync. Otherwise a promo
            // with the session flag animates at once, and everything else is static.
            if (_chefSession.ShouldPlayExtraDishRewardAnimation)
            {
                _promoPresenter.ToAnimationMode();
            }
            else if (_viewModel.Dish.Promo != null && _chefSession.ShouldPlayPromoAnimation)
            {
                _promoPresenter.ToAnimationMode();
                _promoPresenter.AnimatePromo();
            }
            else
            {
                _promoPresenter.ToStaticMode();
            }
        }

        public void Dispose()
        {
            _eventAggregator.ExtraDishRewardAnimationStarted.Unsubscribe(OnExtraDishRewardAnimationStarted);
            _eventAggregator.PlayExtraDishRewardAnimation.Unsubscribe(OnPlayExtraDishRewardAnimationAsync);
            _promoPresenter.Dispose();
        }

        private void OnExtraDishRewardAnimationStarted()
        {
            _promoPresenter.ToAnimationMode();
        }

        private async System.Threading.Tasks.Task OnPlayExtraDishRewardAnimationAsync(System.Threading.CancellationToken cancellationToken)
        {
            // A cell whose node has no parent skips the animation and completes at once.
            if (!_viewContent.HasParent())
            {
                return;
            }

            await _extraDishRewardComponent.AnimateExtraDishRewardAsync(_viewModel.Index, cancellationToken);

            // The promo animates only after the extra-reward animation completes, and only if the
            // dish has a promo.
            if (_viewModel.Dish.Promo != null)
            {
                _promoPresenter.AnimatePromo();
            }
        }
    }
}
