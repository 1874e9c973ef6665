/*
 * Runs the kitchen page of the chef popup. On initialize it wires the placeholder resolver, the
 * sub-page controllers, the special signboard and a dish logo controller to the canvas. On start
 * it sets up the garden navigation button, subscribes to dish-change and leaderboard requests, and
 * opens the kitchen if navigation already points at it. While the kitchen is current, dish clicks
 * update the shared ChefSession and raise SameDishClicked or DishChanged. A close request switches
 * navigation to Main and runs the page's return transition under the SelectDishLocker.
 * Subscriptions made in OnStart are removed in OnStop, and the resolver and signboard are released
 * in OnDispose.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Kitchen.Infrastructure;
using BB.Features.Chef.Popup.Kitchen.Infrastructure.PlaceholderProviders;
using BB.Features.Chef.Popup.Main;
using BB.Features.Chef.Popup.Main.Common;
using BB.Features.Chef.Popup.Main.Infrastructure;
using BB.Features.Chef.Popup.Main.Navigation;
using BB.Features.Chef.Popup.Main.SpecialDish;
using BB.Features.Chef.Popup.Main.SpecialDish.Logo;
using Ioc;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Components;

namespace BB.Features.Chef.Popup.Kitchen
{
    internal class ChefKitchenPageController : ControllerBase
    {
        private readonly ChefSession _chefSession;
        private readonly ChefMainPageParameters _parameters;
        private readonly IChefKitchenPageControllersInitializer _pageControllersInitializer;
        private readonly IChefKitchenPagePlaceholderResolver _kitchenPagePlaceholderResolver;
        private readonly IChefNavigationHolder _navigationHolder;
        private readonly IChefSpecialSignboardPresenter _specialSignboardPresenter;
        private readonly ChefEventAggregator _chefEventAggregator;
        private readonly IChefNavigationService _navigationService;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IChefMainPageNavigationButtonPresenter _gardenButtonPresenter;
        
        private readonly IChefKitchenPage _page;

        public ChefKitchenPageController(
            ChefSession chefSession,
            Parameters parameters,
            IChefKitchenPageControllersInitializer pageControllersInitializer,
            IChefKitchenPagePlaceholderResolver kitchenPagePlaceholderResolver,
            IChefNavigationHolder navigationHolder,
            IChefSpecialSignboardPresenter specialSignboardPresenter,
            ChefEventAggregator chefEventAggregator,
            IChefNavigationService navigationService,
            ICreateControllerCommand createControllerCommand,
            IChefMainPageNavigationButtonPresenter gardenButtonPresenter)
        {
            _chefSession = chefSession;
            _parameters = parameters;
            // The page view comes from the parameters, so _page and _parameters.Page are the same
            // object.
            _page = parameters.Page;
            _pageControllersInitializer = pageControllersInitializer;
            _kitchenPagePlaceholderResolver = kitchenPagePlaceholderResolver;
            _navigationHolder = navigationHolder;
            _specialSignboardPresenter = specialSignboardPresenter;
            _chefEventAggregator = chefEventAggregator;
            _navigationService = navigationService;
            _createControllerCommand = createControllerCommand;
            _gardenButtonPresenter = gardenButtonPresenter;
        }

        protected override void OnInitialize()
        {
            _kitchenPagePlaceholderResolver.Initialize(Canvas);
            _pageControllersInitializer.Initialize(this, Canvas, _parameters);
            _specialSignboardPresenter.Initialize(this, Canvas);

            var dishLogoParams =
                new ChefSpecialDishLogoController.Parameters(SpecialDishLogoOwnerType.CookingAnimation);
            // The logo controller is created with the CookingAnimation owner type and added under
            // this controller on the same canvas.
            _createControllerCommand.CreateAndAddController<ChefSpecialDishLogoController,
                ChefSpecialDishLogoController.Parameters>(this, dishLogoParams, null, null, Canvas, null);
        }

        protected override void OnStart()
        {
            InitializeNavigationButton(_gardenButtonPresenter);
            _chefEventAggregator.DishChangeRequested.Subscribe(OnDishChangeRequested);
            _chefEventAggregator.LeaderBoardOpenRequested.Subscribe(OnLeaderBoardOpenRequested);

            // The kitchen state is applied at start only when navigation is already on the Kitchen
            // page; otherwise the page view is left untouched here.
            if (_navigationHolder.CurrentPage == ChefPage.Kitchen)
            {
                OpenKitchenPage();
            }
        }

        protected override void OnStop()
        {
            _chefEventAggregator.DishChangeRequested.Unsubscribe(OnDishChangeRequested);
            _chefEventAggregator.LeaderBoardOpenRequested.Unsubscribe(OnLeaderBoardOpenRequested);
            _gardenButtonPresenter.Stop();
        }

        protected override void OnDispose()
        {
            _kitchenPagePlaceholderResolver.Deinitialize();
            _specialSignboardPresenter.Dispose();
        }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is CloseKitchenRequestEvent)
            {
                HandleKitchenCloseRequestEvent();
                return true;
            }

            return base.HandleEvent(e);
        }

        private void OpenKitchenPage()
        {
            // The signboard reset and the page state switch both run inside the SelectDishLocker
            // scope, which is released when the using block ends.
            using (_parameters.SelectDishLocker.Lock())
            {
                // The signboard is emptied first and shown again only for special dishes with
                // donations, so nothing from an earlier dish stays on it.
                _specialSignboardPresenter.Empty();
                if (_chefSession.CurrentDish.IsSpecialWithDonations())
                {
                    _specialSignboardPresenter.Show();
                }

                // A special dish without donations still gets the special kitchen states, but with
                // an empty signboard.
                _page.GoToKitchen(_chefSession.CurrentDish.IsSpecial() ? ChefDishType.Special : ChefDishType.Regular);
            }
        }

        private void OnDishChangeRequested(DishClickedEvent e)
        {
            ChangeDish(e.Dish, e.Source);
        }

        /// <summary>
        /// Callers that give no source get RoomTip; OnDishChangeRequested always passes the event's
        /// own source.
        /// </summary>
        private void ChangeDish(DishModel dish,
            ChefDishOpenSource source = ChefDishOpenSource.RoomTip)
        {
            if (_navigationHolder.CurrentPage == ChefPage.Kitchen)
            {
                // The previous id is read before the session is overwritten and is null when no
                // dish is set, so a first click never counts as the same dish. For example, with
                // current id 5, clicking 5 raises SameDishClicked and clicking 7 raises
                // DishChanged; in both cases the session dish and source are replaced.
                var previousId = _chefSession.CurrentDish?.Id;
                _chefSession.CurrentDish = dish;
                _chefSession.DishSource = source;
                if (previousId == dish.Id)
                {
                    _chefEventAggregator.SameDishClicked.Raise(dish);
                    return;
                }

                _chefEventAggregator.DishChanged.Raise(dish);
                return;
            }

            // Outside the kitchen the session is not changed; only the signboard is refreshed from
            // the session's current dish, not from the requested one.
            _specialSignboardPresenter.Empty();
            if (_chefSession.CurrentDish.IsSpecialWithDonations())
            {
                _specialSignboardPresenter.Show();
            }
        }

        /// <summary>
        /// Being async void, the handler lets HandleEvent return true at once while the close
        /// transition goes on.
        /// </summary>
        private async void HandleKitchenCloseRequestEvent()
        {
            await RunCloseKitchenTransitionAsync();
        }


        private async Task RunCloseKitchenTransitionAsync()
        {
            // Navigation is set to Main before the awaited animation, so a second close request
            // that arrives during the animation fails this check and does nothing.
            if (_navigationHolder.CurrentPage == ChefPage.Kitchen)
            {
                // This must run before CurrentDish is set to null below.
                if (_chefSession.CurrentDish.IsSpecialWithDonations())
                {
                    _specialSignboardPresenter.Empty();
                }

                using (_parameters.SelectDishLocker.Lock())
                {
                    // The order is: navigation moves to Main, KitchenClosing is raised, the dish
                    // is cleared, the return animation is awaited, then KitchenClosed is raised.
                    // The lock is held across the await until KitchenClosed has been raised.
                    _navigationHolder.SetCurrent(ChefPage.Main);
                    _chefEventAggregator.KitchenClosing.Raise();
                    _chefSession.CurrentDish = null;
                    await _page.GoToMainAsync();
                    _chefEventAggregator.KitchenClosed.Raise();
                }
            }
        }

        private void OnLeaderBoardOpenRequested()
        {
            _navigationService.NavigateToPage(ChefPage.Leaderboard);
        }
        
        /// <summary>
        /// The button presenter is initialized with this controller, given its view on the canvas
        /// and started; OnStop calls Stop on it.
        /// </summary>
        private void InitializeNavigationButton(IChefNavigationButtonPresenter navigationPresenter)
        {
            navigationPresenter.Initialize(this);
            navigationPresenter.SetupView(Canvas);
            navigationPresenter.Start();
        }

        /// <summary>
        /// Extends the base parameters, which hold the dish-selection locker, with the kitchen page
        /// view that this controller drives.
        /// </summary>
        public class Parameters : ChefMainPageParameters
        {
            public readonly IChefKitchenPage Page;

            public Parameters(
                ISelectDishLocker selectDishLocker,
                IChefKitchenPage page) : base(selectDishLocker)
            {
                Page = page;
            }
        }
    }
}
