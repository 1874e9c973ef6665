/*
 * Loads the banners panel view when the controller starts, attaches it to the canvas and then
 * creates a child tabs controller inside the view's content container. On start it awaits the
 * view, disposes it if the controller died meanwhile, otherwise stores it in PanelView, subscribes
 * to the dish lock and kitchen events and adds the view. The event handlers hide, show, block or
 * animate the panel based on the current dish in the shared chef session. OnStop undoes the
 * subscriptions and removes the view from the canvas.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Main.Common;
using BB.Features.Chef.Popup.Main.Infrastructure;
using BB.Features.Views;
using Core;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    internal class ChefBannersPanelController : ControllerBase
    {
        private readonly ChefSession _chefSession;
        private readonly IChefNavigationHolder _navigationHolder;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IBannerViewsFactory _bannerViewsFactory;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ISelectDishLocker _selectDishLocker;
        public override bool HasFastInitialization => true;

        public ChefBannersPanelController(ChefSession chefSession,
                                          ChefMainPageParameters parameters,
                                          IChefNavigationHolder navigationHolder,
                                          ChefEventAggregator eventAggregator,
                                          IBannerViewsFactory bannerViewsFactory,
                                          ICreateControllerCommand createControllerCommand)
        {
            _chefSession = chefSession;
            _navigationHolder = navigationHolder;
            _eventAggregator = eventAggregator;
            _bannerViewsFactory = bannerViewsFactory;
            _createControllerCommand = createControllerCommand;
            // The dish locker comes from the page parameters rather than from injection; its
            // LockChanged event drives BlockEvents on the panel.
            _selectDishLocker = parameters.SelectDishLocker;
        }

        /// <summary>
        /// Stays null until the view load completes; the event handlers dereference it, which is
        /// why subscription happens only after it is set.
        /// </summary>
        protected IChefBannersPanelView PanelView { get; private set; }

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// If the view load does not complete, nothing is subscribed and no view is added, so the
        /// panel simply stays absent.
        /// </summary>
        protected override async void OnStart()
        {
            var viewResult = await _bannerViewsFactory.CreateBannersPanelViewAsync(StopToken);
            if (viewResult.IsCompleted)
            {
                // The await can finish after the controller was stopped or disposed; the view is
                // then disposed at once, because it would never be added to the canvas or removed
                // later.
                if (IsControllerDead)
                {
                    viewResult.Result.Dispose();
                    return;
                }

                PanelView = viewResult.Result;

                _selectDishLocker.LockChanged.Subscribe(OnLockChanged);
                _eventAggregator.PlayExtraDishRewardAnimation.Subscribe(OnPlayExtraDishRewardAnimationAsync);
                _eventAggregator.KitchenOpened.Subscribe(OnKitchenOpened);
                _eventAggregator.KitchenClosing.Subscribe(OnKitchenClosing);
                _eventAggregator.KitchenOpening.Subscribe(OnKitchenOpening);
                // The view is added only after all subscriptions are in place, so kitchen events
                // raised during the add already reach the handlers.
                await AddViewAsync(PanelView);
            }
        }

        protected override void OnStop()
        {
            // Unsubscription runs whether or not OnStart reached its subscribe step; view removal
            // alone is guarded by the null check below.
            _selectDishLocker.LockChanged.Unsubscribe(OnLockChanged);
            _eventAggregator.PlayExtraDishRewardAnimation.Unsubscribe(OnPlayExtraDishRewardAnimationAsync);
            _eventAggregator.KitchenOpened.Unsubscribe(OnKitchenOpened);
            _eventAggregator.KitchenClosing.Unsubscribe(OnKitchenClosing);
            _eventAggregator.KitchenOpening.Unsubscribe(OnKitchenOpening);
            if (PanelView != null)
            {
                // RemoveViewAsync finishes synchronously with a completed task, so its result is
                // not awaited here.
                RemoveViewAsync(PanelView);
            }
        }

        protected override void OnDispose()
        {
        }

        private Task AddViewAsync(IChefBannersPanelView view)
        {
            Canvas.AddChild(PanelView);
            // On the kitchen page the view is attached without an Appear call. On any other page
            // it animates only on the first navigation, for example a later return from another
            // page appears with no effect.
            if (_navigationHolder.CurrentPage != ChefPage.Kitchen)
            {
                PanelView.Appear(_navigationHolder.IsFirstNavigation ? AppearanceEffect.Animate : AppearanceEffect.None);
            }

            // The tabs controller is placed in the view's Content container, so it lives inside
            // the panel and goes with it when the panel is removed.
            return AddBannersControllerAsync(view.Content);
        }

        private Task RemoveViewAsync(IChefBannersPanelView view)
        {
            Canvas.RemoveChild(view);
            return Task.CompletedTask;
        }

        private async Task AddBannersControllerAsync(ContainerNode container)
        {
            var controllerResult = await _createControllerCommand.CreateControllerAsync<ChefBannersPanelTabsController>(null, ViewContext, container, null, StopToken);
            if (controllerResult.IsCompleted)
            {
                // Same guard as in OnStart: a controller created after this one died is disposed
                // instead of being added as a child.
                if (IsControllerDead)
                {
                    controllerResult.Result.Dispose();
                    return;
                }

                AddController(controllerResult.Result);
            }
        }

        private void OnKitchenOpened()
        {
            // Once the kitchen has opened, the panel hides only for a non-null, non-special dish;
            // special dishes are already hidden earlier, in OnKitchenOpening.
            if (_chefSession.CurrentDish != null && !_chefSession.CurrentDish.IsSpecial())
            {
                PanelView.Hide();
            }
        }

        private void OnKitchenClosing()
        {
            // Shows the panel without any condition, undoing either of the hides done on opening.
            PanelView.Show();
        }

        private Task OnPlayExtraDishRewardAnimationAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Animates toward the last light-swipe dish. For example, 3 such dishes pass index 2,
            // and 0 dishes skip the animation.
            var length = _chefSession.CurrentCategory.Dishes.GetDishesForLightSwipe().Length;
            if (length > 0)
            {
                PanelView.ShowExtraDishRewardSwipeAnimation(length - 1);
            }
            return Task.CompletedTask;
        }

        private void OnLockChanged(bool locked)
        {
            // A true lock blocks input on the whole panel, and false restores it.
            PanelView.BlockEvents(locked);
        }

        private void OnKitchenOpening()
        {
            // Unlike OnKitchenOpened, this handler reads CurrentDish without a null check.
            if (_chefSession.CurrentDish.IsSpecial())
            {
                PanelView.Hide();
            }
        }
    }
}
