/*
 * Registers the album services shared by every album variant: commands, repositories, the album
 * facade, sticker and reward view factories, completion and recomplete controllers, and the popups
 * they use. It then calls LoadCommonLayout for the shared layout: album and main-page controllers,
 * the action bar, the stickers info popup, tutorials and crafting. The variant-specific pieces
 * (navigation component, controller and binding factories, set-page views) come from a per-album
 * layout module such as Album4LayoutModule or BlitzysTaleLayoutModule. Sticker, set and
 * album-status repositories are tied to a scope tagged "Authenticated"; the navigation state
 * holder lives once per lifetime scope. Everything else keeps the builder's default lifetime.
 */
using BB.Features.Albums.Common;
using BB.Features.Albums.Common.CompletedItems;
using BB.Features.Albums.Common.CompletedItems.Controller;
using BB.Features.Albums.Common.CompletedItems.Providers;
using BB.Features.Albums.Common.CompletedItems.Views;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Layout.Common.Controllers;
using BB.Features.Albums.Common.Layout.Common.Views;
using BB.Features.Albums.Common.Layout.Controllers;
using BB.Features.Albums.Common.Layout.Crafting.Controllers;
using BB.Features.Albums.Common.Layout.Crafting.Views;
using BB.Features.Albums.Common.Layout.Main.Controllers;
using BB.Features.Albums.Common.Layout.Main.Views;
using BB.Features.Albums.Common.Layout.Set;
using BB.Features.Albums.Common.Layout.Set.Controllers;
using BB.Features.Albums.Common.Layout.Set.Views;
using BB.Features.Albums.Common.Layout.Text;
using BB.Features.Albums.Common.Layout.Tutorial.Controllers;
using BB.Features.Albums.Common.Layout.Tutorial.Views;
using BB.Features.Albums.Common.Layout.Views;
using BB.Features.Albums.Common.Layout.Views.Components;
using BB.Features.Albums.Common.Recomplete;
using BB.Features.Albums.Common.Recomplete.Views;
using BB.Features.Albums.Common.Sets;
using BB.Features.Albums.Common.Status;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Common.Stickers.Views;
using BB.Features.Albums.BlitzysTale.Stickers.Views;
using BB.Features.Albums.Holiday.Stickers.Views;
using BB.Features.Composition.Infra;
using BB.Features.Infra;
using BB.Features.Resources.Loader;
using BB.Features.Rewards;
using BB.Features.Rewards.Views;
using Ioc;

namespace BB.Features.Albums.Composition
{
    internal class AlbumsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IOpenAlbumCommand, OpenAlbumCommand>();
            
            builder.Register<IMapPanelFeatureLauncher, AlbumMapPanelFeatureLauncher>();
            // Inside namespace BB.Features.Albums.Composition, the partial name Common.Layout
            // resolves to BB.Features.Albums.Common.Layout, so the rule is picked by its
            // namespace.
            builder.Register<IPackagePathResolverRule, Common.Layout.AlbumPackagePathResolverRule>();
            builder.Register<IAlbumResourcesPathResolver, AlbumResourcesPathResolver>();
            // One AlbumFacade registration serves two services. Both IAlbumFacade and
            // IAlbumCheckUpdatesResponseProcessor resolve to the AlbumFacade type.
            builder.Register<AlbumFacade>().As<IAlbumFacade>().As<IAlbumCheckUpdatesResponseProcessor>();
            // Bound to the lifetime scope tagged "Authenticated", so consumers inside that scope
            // share one repository. The tag string must match the scope's tag exactly. The same
            // tag is used for the sets and album status repositories.
            builder.Register<IStickersRepository, StickersRepository>()
                   .InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<ISetsRepository, SetsRepository>()
                   .InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<IStickersEventDispatcher, StickersEventDispatcher>();
            
            // These two sticker info template views are registered as themselves, without an
            // interface, so a consumer must ask for the concrete class.
            builder.Register<HolidayAlbumStickerInfoTemplateView>()
                   .ExternallyOwned();

            builder.Register<BlitzyTaleStickerInfoTemplateView>()
                   .ExternallyOwned();
            
            builder.Register<IHolidayAlbumStickerContainerView, HolidayAlbumStickerContainerView>()
                   .ExternallyOwned();
            
            builder.Register<IStickerViewFactory, StickerViewFactory>();
            builder.Register<IStickerRewardViewFactory, StickerRewardViewFactory>();
            builder.Register<IStickerRewardTemplateView, StickerRewardTemplateView>()
                   .ExternallyOwned();
            
            builder.Register<IStickerContainerTemplateViewFactory, StickerContainerTemplateViewFactory>();

            // AlbumItemCompleteController sits next to the three completion popups below: sticker,
            // set and album.
            builder.RegisterController<AlbumItemCompleteController>();
            
            builder.Register<IStickerCompletePopup, StickerCompletePopup>()
                .ExternallyOwned();
            
            builder.Register<ISetCompletePopup, SetCompletePopup>()
                .ExternallyOwned();
            
            builder.Register<IAlbumCompletePopup, AlbumCompletePopup>()
                .ExternallyOwned();
            
            // The completed-items provider and view provider feed AlbumCompletedItemsViewer,
            // registered next.
            builder.Register<ICompletedItemsProvider, CompletedItemsProvider>();
            builder.Register<ICompletedItemViewProvider, CompletedItemViewProvider>();
            
            builder.Register<IAlbumCompletedItemsViewer, AlbumCompletedItemsViewer>();
            builder.Register<IStickerViewModelsFactory, StickerViewModelsFactory>();
            // Album status shares the "Authenticated" scope with the sticker and set repositories
            // above.
            builder.Register<IAlbumStatusRepository, AlbumStatusRepository>().InstancePerMatchingLifetimeScope("Authenticated");
            
            // The album's reward handling enters through the general IRewardProcessor service from
            // the Rewards feature.
            builder.Register<IRewardProcessor, AlbumRewardProcessor>();
            
            // The recomplete command and RecompleteController are paired here; the popups that
            // follow, ending with RecompleteInfoPopup, are all ExternallyOwned.
            builder.Register<IOpenAlbumRecompleteCommand, OpenAlbumRecompleteCommand>();
            builder.RegisterController<RecompleteController>();
            
            builder.Register<IInfoPopup, InfoPopup>()
                .ExternallyOwned();
            
            builder.Register<IConfirmPopup, ConfirmPopup>()
                .ExternallyOwned();
            
            builder.Register<IRewardPopup, RewardPopup>()
                .ExternallyOwned();
            
            builder.Register<IRoundPopup, RoundPopup>()
                .ExternallyOwned();

            builder.Register<IRecompleteInfoPopup, RecompleteInfoPopup>()
                .ExternallyOwned();

            // Called last, so the shared layout registrations follow the core album services in
            // the builder.
            LoadCommonLayout(builder);
        }

        /// <summary>
        /// Registers the layout pieces common to every album variant. It covers user and friend
        /// album controllers, main pages, the action bar, the stickers info popup and tooltip,
        /// tutorials, and the crafting page with its popups and sounds.
        /// </summary>
        private static void LoadCommonLayout(ContainerBuilder builder)
        {
            builder.Register<IAlbumResourcesDownloader, AlbumResourcesDownloader>();
            // InstancePerLifetimeScope gives one state holder per lifetime scope. Everything
            // resolved in the same scope sees the same navigation state, unlike the
            // default-lifetime registrations around it.
            builder.Register<IAlbumNavigationStateHolder, AlbumNavigationStateHolder>()
                   .InstancePerLifetimeScope();
            
            builder.Register<IAlbumTextProvider, AlbumTextProvider>();
            builder.Register<IAlbumApi, AlbumApi>();
            
            // User and friend variants come in pairs here and for the main pages below, matching
            // the user and friend controller factories each layout module supplies.
            builder.RegisterController<UserAlbumController>();
            builder.RegisterController<FriendAlbumController>();
            builder.Register<IAlbumPopup, AlbumPopup>()
                   .ExternallyOwned();

            builder.RegisterController<ActionBarController>();

            builder.RegisterController<UserAlbumMainPageController>();
            builder.RegisterController<FriendAlbumMainPageController>();

            builder.Register<IUserAlbumMainPageView, UserAlbumMainPageView>()
                   .ExternallyOwned();

            builder.Register<IFriendAlbumMainPageView, FriendAlbumMainPageView>()
                   .ExternallyOwned();
            
            // The interface name IStickerSetSynchonizer is spelled as declared and must be used as
            // is when resolving.
            builder.Register<IStickerSetSynchonizer, StickerSetSynchronizer>();

            builder.RegisterController<AlbumStickersInfoController>();
            
            builder.Register<IStickersInfoPopup, StickersInfoPopup>()
                   .ExternallyOwned();

            // The tooltip is registered by its concrete type only, with no interface.
            builder.Register<StickerInfoTooltip>().ExternallyOwned();

            builder.RegisterController<AlbumMainTutorialController>();
            builder.RegisterController<AlbumCraftingTutorialController>();
            builder.Register<IAlbumTutorialPageView, AlbumTutorialPageView>()
                   .ExternallyOwned();

            // Crafting page, sticker selection popup, magic wheel and special event banner
            // controllers; their views and popups follow, all ExternallyOwned.
            builder.RegisterController<AlbumCraftingPageController>();
            builder.RegisterController<SelectStickersPopupController>();
            builder.RegisterController<MagicWheelController>();
            builder.RegisterController<SpecialEventBannerController>();

            builder.Register<IAlbumCraftingPageView, AlbumCraftingPageView>()
                   .ExternallyOwned();

            builder.Register<IYouAlmostTherePopup, YouAlmostTherePopup>()
                   .ExternallyOwned();

            builder.Register<ISelectStickersPopup, SelectStickersPopup>()
                   .ExternallyOwned();

            builder.Register<IExceededRarityPopup, ExceededRarityPopup>()
                   .ExternallyOwned();

            builder.Register<IAlbumCraftingCommonSounds, AlbumCraftingCommonSounds>()
                   .ExternallyOwned();

            builder.Register<ISelectStickerTemplateView, SelectStickerTemplateView>()
                   .ExternallyOwned();

            // SetViewModelFactory has no lifetime modifier and no ExternallyOwned marker.
            builder.Register<ISetViewModelFactory, SetViewModelFactory>();
        }
    }
}
