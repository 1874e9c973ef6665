/*
 * Registers the rewards feature with the dependency container. Load makes one unconditional call
 * per registration: an interface mapped to its implementation, a concrete type, a controller, a
 * factory delegate or a content view. Only the repository and RewardsManager get the
 * "Authenticated" lifetime-scope tag; every other registration here has no lifetime modifier. Each
 * rewards command is registered the same way, so callers depend on the interfaces and never build
 * the commands directly.
 */
using System;
using BB.Features.CityFreeRounds;
using BB.Features.CityTickets;
using BB.Features.CityTickets.Views;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Composition;
using BB.Features.Composition.Infra;
using BB.Features.Rewards.Collections;
using BB.Features.Rewards.Command;
using BB.Features.Rewards.Converters;
using BB.Features.Rewards.Grouping;
using BB.Features.Rewards.Views;
using BB.Features.Rewards.Views.RewardContainer;
using BB.Features.Rewards.Views.RewardContainer.AlbumChest;
using BB.Features.Rewards.Views.RewardContainer.StagedChest;
using Ioc;

namespace BB.Features.Rewards.Composition
{
    /// <summary>
    /// The module that should be used for composition of the rewards.
    /// </summary>
    /// <seealso cref="BB.Features.Composition.Infra.ICompositionModule" />
    public class RewardsModule : ICompositionModule
    {
        /// <summary>
        /// Loads the registrations into the specified container.
        /// </summary>
        ///
        /// <param name="container">The container.</param>
        public void Load(ContainerBuilder container)
        {
            // The repository and RewardsManager share the same scope tag, so both follow the
            // lifetime of the scope tagged "Authenticated" rather than the container's untagged
            // behaviour.
            container.Register<IRewardsRepository, RewardsRepository>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<IRequestCollector<RewardDto>, RewardsCollector>();

            container.Register<IRewardItemContentView, RewardItemContentView>().ExternallyOwned();

            container.Register<IRewardViewPreloader, RewardViewPreloader>();
            container.Register<IRewardViewFactory, RewardViewFactory>();
            container.Register<IBigSizeRewardViewFactory, BigSizeRewardViewFactory>();

            container.RegisterForDecorating<IRewardDescriptionTextCreator, RewardDescriptionTextCreator>();

            container.Register<FreeRoundRewardFacade>();
            // RewardsManager is registered as its concrete type and exposed through every
            // interface it implements, so consumers reach it by any of those interfaces rather
            // than by one named here.
            container
                .Register<RewardsManager>()
                .AsImplementedInterfaces()
                .InstancePerMatchingLifetimeScope("Authenticated");

            container.Register<IRewardsDispatcher, RewardsDispatcher>();
            container.Register<ICreateCollectRewardsPopupCommand, CreateCollectRewardsPopupCommand>();
            container.Register<ICollectRewardsPopupContextCreator, CollectRewardsPopupContextCreator>();
            container.Register<IRewardConverter, RewardConverter>();

            container.Register<ISetupRewardsComponentCommand, SetupRewardsComponentCommand>();
            // The direct-text variant takes one label string per reward and uses it as that
            // reward's description. It throws ArgumentException when the reward and label counts
            // differ.
            container.Register<ISetupDirectTextRewardsComponentCommand, SetupDirectTextRewardsComponentCommand>();
            container.Register<ISimpleSetupRewardsCommand, SimpleSetupRewardsCommand>();
            container.Register<IRewardsHandler, RewardsHandler>();
            container.Register<IShowGiftsCollectedCommand, ShowGiftsCollectedCommand>();

            container.RegisterController<RewardsController>();
            // The factory is registered by concrete type and then exposed as
            // IRewardsTableViewFactory, so consumers resolve it through that interface.
            container.Register<RewardsTableViewFactory>().As<IRewardsTableViewFactory>();

            container.Register<IHandleCityTicketRewardsCommand, HandleCityTicketRewardsCommand>();

            container.Register<ICollectCollectionRewardsCommand, CollectCollectionRewardsCommand>();

            container.Register<IRewardsGrouper, RewardsGrouper>();

            // The delegate calls Resolve each time it is invoked, not once at registration.
            // Holders of the Func can therefore obtain a command on demand, at the moment they
            // need one.
            container.RegisterDelegate<Func<ICollectCollectionRewardsCommand>>(resolver =>
                () => resolver.Resolve<ICollectCollectionRewardsCommand>());

            container.Register<IShowRewardCollectedNotificationCommand, ShowRewardCollectedNotificationCommand>();

            container.RegisterContentView<IBigRewardsSection, BigRewardsSection>();
            container.RegisterContentView<IAlbumChestDetailView, AlbumChestDetailView>();
            container.RegisterContentView<IAlbumChestQuestViewV2, AlbumChestQuestViewV2>();
            // The interface name is spelled IAlbumChestRoomModuleDescridedView and the class
            // AlbumChestRoomModuleDescribedView. Resolution must use the interface exactly as
            // spelled here.
            container.RegisterContentView<IAlbumChestRoomModuleDescridedView, AlbumChestRoomModuleDescribedView>();
            container.RegisterContentView<IBffAlbumChestView, BffAlbumChestView>();
            container.RegisterContentView<ISimpleAlbumChestView, AlbumChestView>();
            container.RegisterContentView<ICollectRewardsPopup, CollectRewardsPopup>();
            container.RegisterContentView<IMediumRewardsSection, MediumRewardsSection>();
            container.RegisterContentView<IRewardDescriptionView, RewardDescriptionView>();
            container.RegisterContentView<IRewardView, RewardView>();
            container.RegisterContentView<ISmallRewardsSection, SmallRewardsSection>();
            container.RegisterContentView<ITurnInRewardView, TurnInRewardView>();
            // TurnInRewardTooltip is registered without an interface, so it can only be resolved
            // by its concrete type.
            container.RegisterContentView<TurnInRewardTooltip>();
            container.RegisterContentView<ICityTicketPopup, CityTicketPopup>();

            container.Register<ICollectedItemViewFactory, CollectedItemViewFactory>();
            container.Register<IRewardContainerViewFactory, RewardContainerViewFactory>();
            container.Register<ICollectionItemViewFactory, CollectionItemViewFactory>();
            container.Register<IStagedChestPathResolver, StagedChestPathResolver>();
            container.Register<IRoundSpendingsHandler, RoundSpendingsHandler>();
        }
    }
}
