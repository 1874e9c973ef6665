/*
 * Abstract controller for the main chef page's menu that adds dish-selection locking, event wiring
 * and analytics to the shared menu controller. OnStart subscribes the view's dish clicks, the
 * lock-change stream and four aggregator events, and routes them to abstract handlers that
 * subclasses implement; OnStop removes the same subscriptions before handing over to the base.
 * While a category is opening, the select-dish lock is held, and each lock change is mirrored to
 * the view by blocking or unblocking user input. Category clicks, category set changes and
 * openings of cook-ready categories are reported to analytics under the session id.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Menu;
using BB.Features.Chef.Popup.Common.Menu.Navigation;
using BB.Features.Chef.Popup.Main.Menu.Main;
using BB.Features.Chef.Popup.Main.Infrastructure;

namespace BB.Features.Chef.Popup.Main.Menu
{
    internal abstract class ChefMainPageMenuControllerBase<TMenuView> : ChefMenuControllerBase<TMenuView>
        where TMenuView : IChefMenuView
    {
        private readonly ChefSession _chefSession;
        private readonly ChefEventAggregator _chefEventAggregator;
        private readonly ISelectDishLocker _selectDishLocker;
        private readonly IChefAnalytics _chefAnalytics;

        protected ChefMainPageMenuControllerBase(ChefEventAggregator chefEventAggregator,
                                                 ChefMainPageParameters chefMainPageParameters,
                                                 ChefSession chefSession,
                                                 IChefAnalytics chefAnalytics,
                                                 IChefMenuNavigationPresenter navigationPresenter,
                                                 IChefMenuPromoPresenter promoPresenter,
                                                 ICreateControllerCommand createControllerCommand)
            : base(chefEventAggregator, chefSession, navigationPresenter, promoPresenter, createControllerCommand)
        {
            _chefEventAggregator = chefEventAggregator;
            _chefSession = chefSession;
            // The locker comes from the page parameters, not from its own constructor argument,
            // and its lock state decides whether the menu view accepts input.
            _selectDishLocker = chefMainPageParameters.SelectDishLocker;
            _chefAnalytics = chefAnalytics;
        }

        protected override void OnStart()
        {
            base.OnStart();

            MenuView.DishClicked += OnDishClicked;
            
            // Lock changes reach the view through SelectDishLockChanged; this stream uses a
            // replaying subscription, while the aggregator events below use plain Subscribe.
            _selectDishLocker.LockChanged.SubscribeWithReplay(SelectDishLockChanged);
            
            _chefEventAggregator.DishChanged.Subscribe(OnDishChanged);
            _chefEventAggregator.SameDishClicked.Subscribe(OnSameDishClicked);
            _chefEventAggregator.KitchenOpening.Subscribe(OnKitchenOpening);
            _chefEventAggregator.KitchenClosing.Subscribe(OnKitchenClosing);
        }
        
        /// <summary>
        /// Removes exactly the subscriptions made in OnStart. The base stops last here, while in
        /// OnStart it starts first, so the base's lifetime wraps these handlers.
        /// </summary>
        protected override void OnStop()
        {
            MenuView.DishClicked -= OnDishClicked;
            
            _selectDishLocker.LockChanged.Unsubscribe(SelectDishLockChanged);
            
            _chefEventAggregator.DishChanged.Unsubscribe(OnDishChanged);
            _chefEventAggregator.SameDishClicked.Unsubscribe(OnSameDishClicked);
            _chefEventAggregator.KitchenOpening.Unsubscribe(OnKitchenOpening);
            _chefEventAggregator.KitchenClosing.Unsubscribe(OnKitchenClosing);

            base.OnStop();
        }

        /// <summary>
        /// The base only wires these events, and each subclass decides how the menu reacts to them.
        /// </summary>
        protected abstract void OnKitchenClosing();
        protected abstract void OnKitchenOpening();
        protected abstract void OnDishChanged(DishModel dish);
        protected abstract void OnSameDishClicked(DishModel dish);
        protected abstract void OnDishClicked(DishModel dish);

        /// <summary>
        /// The lock is taken before the impression is sent and the base opening is awaited, and the
        /// using block releases it only after that await ends or throws, so dish selection stays
        /// blocked for the whole opening.
        /// </summary>
        protected override async Task OpenCategoryInternalAsync(CategoryModel category, bool animateDishes)
        {
            using (_selectDishLocker.Lock())
            {
                ProcessOpenCategoryImpression(category);

                await base.OpenCategoryInternalAsync(category, animateDishes);
            }
        }

        protected void SendCategoryClicked(CategoryModel category)
        {
            _chefAnalytics.SendCategoryClicked(_chefSession.Id, category.Id, category.CookState, category.HasPromo);
        }

        /// <summary>
        /// Sends only when the clicked category's set differs from the current one: current set 3
        /// and clicked set 3 sends nothing, clicked set 5 sends. It must run before the clicked
        /// category becomes CurrentCategory, or the sets always match. With no current category the
        /// null-conditional gives null, which differs from a non-null set id.
        /// </summary>
        protected void SendCategorySetClicked(CategoryModel category)
        {
            if (category.CategorySetId != CurrentCategory?.CategorySetId)
            {
                _chefAnalytics.SendCategorySetClicked(_chefSession.Id, category.CategorySetId);
            }
        }

        private void SelectDishLockChanged(bool locked)
        {
            MenuView.BlockUserEvents(locked);
        }

        /// <summary>
        /// Only categories that are ready to cook produce an opened impression, and it also carries
        /// the user's tier id.
        /// </summary>
        private void ProcessOpenCategoryImpression(CategoryModel category)
        {
            if (category.ReadyToCook)
            {
                _chefAnalytics.SendCategoryOpenedImpression(_chefSession.Id, category.Id, category.CookState, _chefSession.UserTier.Id);
            }
        }
    }
}
