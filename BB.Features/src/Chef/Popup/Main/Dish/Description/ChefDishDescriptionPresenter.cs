/*
 * Presents a dish's description panel: name, cooked checkmark, dish type or special banner,
 * rewards, featured badge, promo, and an expiry countdown for special dishes. SetupView builds the
 * view components from a node and passes the same node to the reward and promo presenters. Start
 * then creates the countdown that ShowDescriptionAsync relies on through UpdateView, so the calls
 * must come in the order SetupView, Start, then updates. Stop detaches and disposes the countdown
 * and stops the promo presenter.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Utils;
using BB.Features.Models.Rewards;
using BB.Features.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Dish.Description
{
    class ChefDishDescriptionPresenter : IChefDishDescriptionPresenter, IChefDishDescriptionAnimator
    {
        readonly Func<ContainerNode, IChefDishDescriptionComponent> _componentFactory;
        readonly IChefDishDisplayRewardPresenter[] _rewardPresenters;
        readonly IChefDishDescriptionPromoPresenter _promoPresenter;
        readonly Func<ContainerNode, IChefSpecialDishDescriptionTimerComponent> _timerComponentFactory;

        /// <summary>
        /// Created in Start and disposed in Stop; between those calls one countdown is reused for
        /// every view-model update by starting it again with a new end time.
        /// </summary>
        Countdown _countdown;
        IChefSpecialDishDescriptionTimerComponent _timerComponent;
        IChefDishDescriptionComponent _component;

        public ChefDishDescriptionPresenter(
            Func<ContainerNode, IChefDishDescriptionComponent> componentFactory,
            IChefDishDisplayRewardPresenter[] rewardPresenters,
            IChefDishDescriptionPromoPresenter promoPresenter,
            Func<ContainerNode, IChefSpecialDishDescriptionTimerComponent> timerComponentFactory)
        {
            _componentFactory = componentFactory;
            _rewardPresenters = rewardPresenters;
            _promoPresenter = promoPresenter;
            _timerComponentFactory = timerComponentFactory;
        }

        public void SetupView(ContainerNode node)
        {
            _component = _componentFactory(node);
            _timerComponent = _timerComponentFactory(node);

            _rewardPresenters.ForEach(p => p.SetupView(node));
            _promoPresenter.SetupView(node);
        }

        public void Start()
        {
            _promoPresenter.Start();

            // The countdown ticks on the timer component's frame pulse, so SetupView must have run
            // first.
            _countdown = new Countdown(_timerComponent.FramePulse, 1000f, 1000f);
            _countdown.Updated += OnCountdownUpdated;
            _countdown.Stopped += OnCountdownStopped;
        }

        public void Stop()
        {
            _countdown.Updated -= OnCountdownUpdated;
            _countdown.Stopped -= OnCountdownStopped;
            _countdown.Dispose();

            _promoPresenter.Stop();
        }

        public void HideDescription()
        {
            _component.Hide();
        }

        public void ShowDescription()
        {
            _component.Show();
        }

        /// <summary>
        /// The update mode picks the animation: RegularAnimation hides, updates, then shows;
        /// Instant only updates, with nothing awaited; any other mode updates and then shows
        /// without hiding first.
        /// </summary>
        public async Task ShowDescriptionAsync(ChefDishComponentViewModel viewModel)
        {
            if (viewModel.UpdateMode == ChefDishComponentUpdateMode.RegularAnimation)
            {
                await _component.HideAsync();
            }

            UpdateView(viewModel);

            if (viewModel.UpdateMode != ChefDishComponentUpdateMode.Instant)
            {
                await _component.ShowAsync();
            }
        }

        private void UpdateView(ChefDishComponentViewModel viewModel)
        {
            // For a special dish the countdown is restarted toward its expiration time; if that
            // time has already passed, the countdown is stopped and the timer goes straight to its
            // expired state instead of waiting for a tick.
            if (viewModel.DishModel.Type == Domain.Models.DishType.Special)
            {
                if (viewModel.SpecialExpirationTime > Time.Now)
                {
                    _countdown.Start(viewModel.SpecialExpirationTime);
                }
                else
                {
                    _countdown.Stop();
                    _timerComponent.SetExpired();
                }
            }

            _component.UpdateName(viewModel.DishModel.Name);
            _promoPresenter.SetData(viewModel.DishModel.Promo);

            if (viewModel.DishModel.WasCooked)
            {
                // The checkmark animates only for a single-portion dish cooked while cooking is in
                // progress; for example, Amount 1 with CookingInProgress false, or Amount 2 in
                // either case, just sets it shown.
                if (viewModel.DishModel.Amount == 1 && viewModel.CookingInProgress)
                {
                    _component.AnimateDishCookedCheckmark();
                }
                else
                {
                    _component.SetDishCookedCheckmark(true);
                }
            }
            else
            {
                _component.SetDishCookedCheckmark(false);
            }

            // Special dishes show the reward banner and skip the dish-type view and the reward
            // presenters, so those keep whatever they last displayed.
            if (viewModel.DishModel.Type == Domain.Models.DishType.Special)
            {
                _component.UpdateSpecialDish(viewModel.RewardBannerModel);
            }
            else
            {
                _component.UpdateDishType(viewModel.DishModel);

                // The rewards are copied into one array, so the sequence is enumerated once and
                // every reward presenter gets the same array.
                var rewards = viewModel.DishModel.Rewards.ToArray();
                _rewardPresenters.ForEach(p => p.SetData(rewards));
            }

            _component.UpdateFeaturedBadge(viewModel.DishModel.HasFeaturedIngredients);
        }

        private void OnCountdownUpdated(TimeSpan time)
        {
            _timerComponent.UpdateTimerText(time);
        }

        private void OnCountdownStopped(TimeSpan time)
        {
            // Only a stop that reports zero or negative time marks the timer expired; a stop with
            // time still left leaves the timer state as it is.
            if (time <= TimeSpan.Zero)
            {
                _timerComponent.SetExpired();
            }
        }
    }
}
