/*
 * Registers the badge feature with the container: the icon path resolver, the badge and boost icon
 * factories, the plain text and icon views, and the scene-backed badge views, each under the
 * interface that callers such as BadgeViewFactory request.
 */
using BB.Features.Badges.Common;
using BB.Features.Badges.Views;
using BB.Features.Composition.Infra;
using BB.Features.CityEvents.Icons;
using BB.Features.Resources.Dynamic;
using Ioc;

namespace BB.Features.Badges.Composition {

    public class BadgesModule : ICompositionModule {

        public void Load(ContainerBuilder container) {

            // One instance per lifetime scope serves both as the icon path resolver and as a
            // checkpoint asset path provider.
            container
                .Register<IBoostIconPathResolver, BoostIconPathResolver>()
                .As<ICheckpointAssetsPathProvider>()
                .InstancePerLifetimeScope();

            container
                .RegisterController<EmptyBadgeController>();

            container
                .Register<IBadgeViewFactory, BadgeViewFactory>();

            container
                .Register<IBoostIconViewFactory, BoostIconViewFactory>();

            // The text and icon views are registered plainly and marked externally owned, leaving
            // disposal to the code that receives them; the text view gets its package path from
            // BadgeViewFactory instead of from a scene resource attribute.
            container
                .Register<ITextBadgeView, TextBadgeView>()
                .ExternallyOwned();

            container
                .Register<IBoostIconView, BoostIconView>()
                .ExternallyOwned();

            container
                .RegisterContentView<IBonusBadgeView, BonusBadgeView>();

            container
                .RegisterContentView<IBoostBadgeView, BoostBadgeView>();

            container
                .RegisterContentView<IFreeRoundBadgeView, FreeRoundBadgeView>();

            container
                .RegisterContentView<IPostcardFreeRoundBadgeView, PostcardFreeRoundBadgeView>();

            container.RegisterContentView<IQuestBadgeView, QuestBadgeView>();

            container
                .RegisterContentView<IRoomEventBadgeView, RoomEventBadgeView>();

            container.RegisterContentView<IClosingSoonBadgeView, ClosingSoonBadgeView>();
            
            container.RegisterContentView<IHighRollerBadgeView, HighRollerBadgeView>();
        }
    }
}
