/*
 * Registers the postcard feature's controllers, content, views, factories, API and fill command
 * with the container. Which postcard factory is used is decided by a condition on the progression
 * settings.
 */
using BB.Features.Composition.Infra;
using BB.Features.Postcard.Badges;
using BB.Features.Postcard.Badges.Views;
using BB.Features.Postcard.Builders;
using BB.Features.Postcard.Collections;
using BB.Features.Postcard.Common;
using BB.Features.Postcard.Communication;
using BB.Features.Postcard.Factories;
using BB.Features.Postcard.Views;
using BB.Features.Utils;
using BB.Features.CollectionItemsProgression;
using Ioc;

namespace BB.Features.Postcard.Composition
{
    public class PostcardModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // Each of the three postcard controllers takes its ILocker from the registration named
            // AlerSpotLocker, not the default one.
            container.RegisterController<PostcardController>()
                .WithResolveNamedParameter(typeof(ILocker), "AlerSpotLocker");
            container.RegisterController<RegularCityPostcardController>()
                .WithResolveNamedParameter(typeof(ILocker), "AlerSpotLocker");
            container.RegisterController<BonusCityPostcardController>()
                .WithResolveNamedParameter(typeof(ILocker), "AlerSpotLocker");

            // Badge and collection controllers are registered with no named parameters.
            container.RegisterController<PostcardBadgeController>();
            container.RegisterController<PostcardEventsBadgeController>();
            container.RegisterController<FreeRoundBadgeController>();
            container.RegisterController<BonusBadgeController>();
            container.RegisterController<ClosingSoonBadgeController>();
            container.RegisterController<PostcardCollectionsController>();

            container.Register<IPostcardContent, PostcardContent>().ExternallyOwned();
            // CollectionItemsProgressionPostcardFactory is used when
            // ICollectionItemsProgressionSettings reports Enabled, and PostcardFactory otherwise.
            // The settings are resolved from the container when the condition runs.
            container.RegisterBasedOnCondition<IPostcardFactory, CollectionItemsProgressionPostcardFactory, PostcardFactory>(
                c => c.Resolve<ICollectionItemsProgressionSettings>().Enabled);
            
            container.Register<IPostcardParametersResolver, PostcardParametersResolver>().ExternallyOwned();
            container.RegisterContentView<IPostcardEventsInfoView, PostcardEventsInfoView>();
            container.RegisterContentView<IPostcardPopup, PostcardPopup>();
            container.RegisterContentView<IRoomLockedPopup, RoomLockedPopup>();
            container.Register<IExtraGameBadgeViewFactory, ExtraGameBadgeViewFactory>();
            container.Register<IShowingBehaviorBuilder, ShowingBehaviorBuilder>();
            container.Register<IPostcardApi, PostcardApi>();
            container.Register<IFillPostcardDynamicInfoCommand, FillPostcardDynamicInfoCommand>();

            container.Register<Badges.IGameFeaturePostCardInfoProvider, Badges.GameFeaturePostCardInfoProvider>();
        }
    }
}
