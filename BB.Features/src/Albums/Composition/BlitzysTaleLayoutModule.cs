/*
 * Registers the Blitzy's Tale album variant's layout services into the container builder. It fills
 * the same variant-specific services as Album4LayoutModule with Blitzy's Tale types: paging
 * navigation, user and friend controller factories, the binding factory, set-page controllers and
 * views, and the sticker table formatter. It uses the default progress component and a real
 * TrophyView. The generic StickerInfoPopupResourceProvider serves this variant. It only adds
 * registrations and resolves nothing. One template view registration is exposed under two
 * interfaces.
 */
using BB.Features.Albums.BlitzysTale.Layout;
using BB.Features.Albums.BlitzysTale.Layout.Common.Views;
using BB.Features.Albums.BlitzysTale.Layout.Set;
using BB.Features.Albums.BlitzysTale.Layout.Set.Controllers;
using BB.Features.Albums.BlitzysTale.Layout.Set.Views;
using BB.Features.Albums.BlitzysTale.Stickers.Views;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Layout.Common.Views;
using BB.Features.Albums.Common.Layout.Main.Views;
using BB.Features.Albums.Common.Layout.Main.Views.Components;
using BB.Features.Albums.Common.Layout.Set;
using BB.Features.Albums.Common.Layout.Set.Controllers;
using BB.Features.Albums.Common.Layout.Views.Components;
using BB.Features.Albums.Common.Stickers.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Albums.Composition
{
    internal class BlitzysTaleLayoutModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // PagingNavigationComponent here versus FadingNavigationComponent in the Album4
            // module; the navigation component is one of the main ways the variants differ.
            builder.Register<INavigationComponent, PagingNavigationComponent>();
            
            builder.Register<IUserAlbumControllerFactory, BlitzysTaleUserControllerFactory>();
            builder.Register<IFriendAlbumControllerFactory, BlitzysTaleFriendControllerFactory>();
            builder.Register<IAlbumBindingFactory, BlitzysTaleBindingFactory>();
            
            builder.Register<IActionBarView, BlitzysTaleActionBarView>();
            // DefaultAlbumProgressComponent here, where Album4 uses the Holiday progress
            // component.
            builder.Register<IAlbumProgressComponent, DefaultAlbumProgressComponent>();
            builder.Register<IAlbumRecompleteComponent, AlbumRecompleteComponent>();
            // A real TrophyView, where Album4 registers NullTrophyView for the same service.
            builder.Register<ITrophyView, TrophyView>();
            builder.Register<IRecompleteView, RecompleteView>();
            
            // Controllers are registered by concrete type, so each BlitzysTale controller is
            // resolved as its own class.
            builder.RegisterController<BlitzysTaleNavigationController>();
            builder.RegisterController<BlitzysTaleUserSetPageController>();
            builder.RegisterController<BlitzysTaleFriendSetPageController>();
            builder.Register<IStickersTableFormatter, BlitzysTaleStickersTableFormatter>();
            builder.Register<ICreateSetControllerCommand, BlitzysTaleCreateSetControllerCommand>();
            // Blitzy's Tale uses the generic StickerInfoPopupResourceProvider; Album4 maps this
            // service to the Holiday provider.
            builder.Register<IStickerInfoPopupResourceProvider, StickerInfoPopupResourceProvider>();
            
            builder.Register<IBlitzysTaleUserSetPageView, BlitzysTaleUserSetPageView>()
                   .ExternallyOwned();

            builder.Register<IBlitzysTaleFriendSetPageView, BlitzysTaleFriendSetPageView>()
                   .ExternallyOwned();

            // The descriptive sticker container template view is specific to this variant;
            // Album4LayoutModule registers no IDescriptiveStickerTemplateContainerView.
            builder.Register<IDescriptiveStickerTemplateContainerView, DescriptiveScrollItemStickerContainerTemplateView>()
                   .ExternallyOwned();

            // One ExternallyOwned registration answers both IStickerTemplateView and
            // IScrollItemStickerTemplateView with BlitzyTaleScrollItemStickerTemplateView. Album4
            // registers only the scroll-item interface.
            builder.Register<BlitzyTaleScrollItemStickerTemplateView>()
                   .As<IStickerTemplateView>()
                   .As<IScrollItemStickerTemplateView>()
                   .ExternallyOwned();
        }
    }
}
