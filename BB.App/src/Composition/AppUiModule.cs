/*
 * Registers the app's view types and two shared UI context services with the container. Most
 * entries go through RegisterContentView, which pairs a view interface with its implementation.
 * The balance placeholder and the global view context are tied to the "Authenticated" lifetime
 * scope. The menu panel button view is registered directly and marked externally owned.
 */
using BB.Features.Composition.Infra;
using BB.Features.Utils;
using BB.Features.Views;
using BB.App.Login.Views.AuthScope;
using BB.App.Login.Views.Login;
using BB.App.Login.Views.Logout;
using BB.App.Login.Views.Merge;
using BB.App.Map.Views;
using BB.App.Map.Views.Labels;
using BB.App.Panels.Side.Friends.Views;
using BB.App.Panels.Side.Views;
using Ioc;

namespace BB.App.Composition
{
    public class AppUiModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder container)
        {
            // Both context services are bound to the lifetime scope tagged "Authenticated" rather
            // than to the root container, unlike the content views registered below them.
            container.Register<IBalancePlaceholder, BalancePlaceholder>().InstancePerMatchingLifetimeScope("Authenticated");
            container.Register<IGlobalViewContext, GlobalViewContext>().InstancePerMatchingLifetimeScope("Authenticated");
            container.RegisterContentView<IAuthScopeView, AuthScopeView>();
            container.RegisterContentView<ILoginView, LoginView>();
            container.RegisterContentView<ILogoutPopup, LogoutPopup>();
            container.RegisterContentView<IMergePopup, MergePopup>();
            container.RegisterContentView<IMapMilestoneView, MapMilestoneView>();
            container.RegisterContentView<ICloudsView, CloudsView>();
            container.RegisterContentView<IMapPanelView, MapPanelView>();
            container.RegisterContentView<IAchievementsView, AchievementsView>();
            container.RegisterContentView<IAchievementsWithStarsView, AchievementsWithStarsView>();
            container.RegisterContentView<ICollectionItemsProgressionAchievementsView, CollectionItemsProgressionAchievementsView>();
            container.RegisterContentView<IBonusView, BonusView>();
            container.RegisterContentView<ITicketView, TicketView>();
            container.RegisterContentView<ILevelView, LevelView>();
            container.RegisterContentView<ILockView, LockView>();
            container.RegisterContentView<IHighRollerView, HighRollerView>();
            // HiddenInventoryTooltip is registered without a separate interface, using the
            // single-type overload of RegisterContentView.
            container.RegisterContentView<HiddenInventoryTooltip>();
            container.RegisterContentView<IFriendsPageView, FriendsPageView>();
            container.RegisterContentView<IFriendsPanelPopup, FriendsPanelPopup>();
            container.RegisterContentView<IFriendTemplateView, FriendTemplateView>();
            container.RegisterContentView<IOpenNewFriendsCenterButtonView, OpenNewFriendsCenterButtonView>();
            // Unlike the views above, this one uses a plain Register with ExternallyOwned instead
            // of RegisterContentView.
            container.Register<IOpenMenuPanelButtonView, OpenMenuPanelButtonView>().ExternallyOwned();
        }
    }
}
