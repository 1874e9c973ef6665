/*
 * Wires up inventory services for two modes, User and Friend, with each registration bound to the
 * lifetime scope tagged with its mode's name as a string. Both modes register the same game
 * session provider and achievement table factory interfaces with different implementations, so the
 * tag of the scope decides which one a consumer receives. Within a matching scope each service is
 * created once and shared. Every registration is externally owned, which leaves disposal outside
 * the container.
 */
using BB.Features.Composition.Infra;
using Ioc;
using System;

namespace BB.Features.Inventory.Composition
{

    public class UserInventoryModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // The tag comes from InventoryMode.User.ToString(), so the scope must be opened with
            // exactly that string for this registration to match.
            container
                .Register<IGameSessionProvider, UserGameSessionProvider>()
                .InstancePerMatchingLifetimeScope(InventoryMode.User.ToString())
                .ExternallyOwned();

            container
                .Register<Achievements.IAchievementViewModelsProvider<Achievements.User.Models.UserAchievementViewModel>, Achievements.User.UserAchievementViewModelsProvider>()
                .InstancePerMatchingLifetimeScope(InventoryMode.User.ToString())
                .ExternallyOwned();

            container
                .Register<Achievements.User.IUserAchievementsCounter, Achievements.User.UserUserAchievementsCounter>()
                .InstancePerMatchingLifetimeScope(InventoryMode.User.ToString())
                .ExternallyOwned();

            container
                .Register<Achievements.IAchievementsTableModelFactory, Achievements.User.UserAchievementTableModelFactory>()
                .InstancePerMatchingLifetimeScope(InventoryMode.User.ToString())
                .ExternallyOwned();
        }
    }

    public class FriendInventoryModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container
                .Register<IGameSessionProvider, FriendGameSessionProvider>()
                .InstancePerMatchingLifetimeScope(InventoryMode.Friend.ToString())
                .ExternallyOwned();

            // Built by hand rather than by type. The constructor takes the session registered
            // directly as GameSession and, separately, the session exposed by the scope's
            // IGameSessionProvider, which in a Friend scope is FriendGameSessionProvider. It also
            // gets a factory that makes a city facade from an int and a session.
            container
                .RegisterDelegate<Achievements.IAchievementViewModelsProvider<Achievements.Friend.Models.FriendAchievementViewModel>>(resolver =>
                    new Achievements.Friend.FriendAchievementViewModelsProvider(resolver.Resolve<Communication.StaticData.IStaticDataRepository>(),
                        resolver.Resolve<City.ICitiesRepository>(), resolver.Resolve<Communication.GameSession>(),
                        resolver.Resolve<IGameSessionProvider>().GameSession, resolver.Resolve<Func<int, Communication.GameSession, City.ICityFacade>>(),
                          resolver.Resolve<CityPreview.ICityPreviewFacade>()))
                .InstancePerMatchingLifetimeScope(InventoryMode.Friend.ToString())
                .ExternallyOwned();

            container
                .Register<Achievements.Friend.IFriendsAchievementsCounter, Achievements.Friend.FriendsAchievementsCounter>()
                .InstancePerMatchingLifetimeScope(InventoryMode.Friend.ToString())
                .ExternallyOwned();

            container
                .Register<Achievements.IAchievementsTableModelFactory, Achievements.Friend.FriendAchievementsTableModelFactory>()
                .InstancePerMatchingLifetimeScope(InventoryMode.Friend.ToString())
                .ExternallyOwned();
        }
    }
}
