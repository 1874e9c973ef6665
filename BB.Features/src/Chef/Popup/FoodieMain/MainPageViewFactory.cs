/*
 * Builds the views of the foodie main page through a UI factory, resolving each view's content
 * path from the id of the chef session it holds. The menu view also gets a table binding that
 * shows dish view models with dish views. All dish views created for one menu view share a
 * remote-resource node cache made for that menu view.
 */
using BB.Assets;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Cache;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.FoodieMain.Menu;
using BB.Features.Chef.Popup.FoodieMain.Menu.CategoryRewardsArea;
using BB.Features.Chef.Popup.FoodieMain.Menu.Item;
using BB.Features.Resources.Remote;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne.MVC;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.FoodieMain {
    internal class MainPageViewFactory : IMainPageViewFactory {
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _pathResolver;
        /// <summary>
        /// The session is read on each call rather than at construction, so paths and the dish
        /// count follow whatever the session holds at that moment.
        /// </summary>
        private readonly ChefSession _chefSession;

        public MainPageViewFactory(IUiFactory uiFactory, IChefResourcesPathResolver pathResolver, ChefSession chefSession) {
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
            _chefSession = chefSession;
        }

        /// <summary>
        /// All content paths depend on the session id, so views change with the current chef
        /// session.
        /// </summary>
        public IChefMainPage CreateMainPage() {
            return _uiFactory.Create<IChefMainPage>(_pathResolver.GetPageContentPath(_chefSession.Id, ChefPage.Main));
        }

        public IContentView CreateBackgroundView() {
            return _uiFactory.Create<RemoteResourceContentView>(_pathResolver.GetFoodieMainPageBackgroundPath(_chefSession.Id));
        }

        public IChefMenuView CreateMenuView() {
            // Each menu view gets its own node cache. The view takes ownership so the cache is
            // released with it.
            var innerCache = new RemoteResourceNodesCache();
            
            var view = _uiFactory.Create<IChefMenuView>(_pathResolver.GetFoodieMenuViewPath(_chefSession.Id))
                .WithBinding(CreateMenuDishesBinding(innerCache));
            
            // Ownership is added after the binding is attached, so the cache handed to dish views
            // stays alive as long as the menu view.
            view.AddOwnership(innerCache);
            return view;
        }

        public IChefMenuCategoryRewardsAreaView CreateCategoryRewardsAreaView() {
            return _uiFactory.Create<IChefMenuCategoryRewardsAreaView>(_pathResolver.GetFoodieMenuCategoryRewardsAreaPath(_chefSession.Id));
        }
        
        /// <summary>
        /// Each dish row gets a freshly created dish view wired to the given cache. The second
        /// argument is the current category's dish count, taken once when the binding is built:
        /// five dishes at that moment give 5.
        /// </summary>
        private IDataViewBinding CreateMenuDishesBinding(IRemoteResourceNodesCache cache) {
            return new TableNodeBindingBuilder()
                .Add<ChefMenuDishViewModel, ChefMenuDishView>(() => CreateMenuDishView().WithCache(cache), _chefSession.CurrentCategory.Dishes.Count)
                .Build();
        }
        
        /// <summary>
        /// Dish views resolve their path from the same session id as the menu that hosts them.
        /// </summary>
        private IChefMenuDishView CreateMenuDishView() {
            return _uiFactory.Create<IChefMenuDishView>(_pathResolver.GetFoodieMenuDishViewPath(_chefSession.Id));
        }
    }
}
