/*
 * Registers the Album4 variant's layout services into the container builder. Most of them are
 * Holiday album types: the navigation, set-page controllers, set-page views, sticker table
 * formatter, progress component and sticker info popup resources. These are paired with the Album4
 * binding factory and the Album4 scroll-item sticker template view. The method only adds
 * registrations and resolves nothing. No service is registered twice within it.
 */
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Layout.Main.Views.Components;
using BB.Features.Albums.Common.Layout.Set;
using BB.Features.Albums.Common.Layout.Set.Controllers;
using BB.Features.Albums.Common.Layout.Set.Views;
using BB.Features.Albums.Common.Layout.Views.Components;
using BB.Features.Albums.Common.Stickers.Views;
using BB.Features.Albums.Common.Layout.Common.Views;
using BB.Features.Albums.Common.Layout.Main.Views;
using BB.Features.Albums.Holiday.Layout;
using BB.Features.Albums.Holiday.Layout.Main.Views.Components;
using BB.Features.Albums.Holiday.Layout.Set;
using BB.Features.Albums.Holiday.Layout.Set.Controllers;
using BB.Features.Albums.Holiday.Layout.Set.Views;
using BB.Features.Albums.Album4.Layout;
using BB.Features.Albums.Album4.Stickers.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Albums.Composition
{
    internal class Album4LayoutModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // BlitzysTaleLayoutModule registers these same four services with its own types, such
            // as paging navigation and Blitzy's Tale controller factories. Which of the two
            // modules the builder loads therefore decides how an album navigates and builds its
            // controllers.
            builder.Register<INavigationComponent, FadingNavigationComponent>();
            builder.Register<IUserAlbumControllerFactory, HolidayAlbumUserControllerFactory>();
            builder.Register<IFriendAlbumControllerFactory, HolidayAlbumFriendControllerFactory>();
            builder.Register<IAlbumBindingFactory, Album4BindingFactory>();
            
            // These views and components are the parts the shared album layout leaves to each
            // variant; the recomplete component and view match the Blitzy's Tale module's choices.
            builder.Register<IActionBarView, DefaultAlbumActionBarView>();
            builder.Register<IAlbumProgressComponent, HolidayAlbumProgressComponent>();
            builder.Register<IAlbumRecompleteComponent, AlbumRecompleteComponent>();
            // NullTrophyView fills ITrophyView for this album, where the Blitzy's Tale module
            // registers TrophyView.
            builder.Register<ITrophyView, NullTrophyView>();
            builder.Register<IRecompleteView, RecompleteView>();
            
            // Controllers are registered by their concrete type, so they are resolved as
            // HolidayAlbum classes and not through an interface.
            builder.RegisterController<HolidayAlbumNavigationController>();
            builder.RegisterController<HolidayAlbumUserSetPageController>();
            builder.RegisterController<HolidayAlbumFriendSetPageController>();
            builder.Register<IStickersTableFormatter, HolidayAlbumStickersTableFormatter>();
            builder.Register<ICreateSetControllerCommand, HolidayAlbumCreateSetControllerCommand>();
            builder.Register<IStickerInfoPopupResourceProvider, HolidayAlbumStickerInfoPopupResourceProvider>();
            
            // The set-page views and the template view below carry ExternallyOwned, unlike the
            // controllers, factories and components above.
            builder.Register<IHolidayAlbumUserSetPageView, HolidayAlbumUserSetPageView>()
                   .ExternallyOwned();

            builder.Register<IHolidayAlbumFriendSetPageView, HolidayAlbumFriendSetPageView>()
                   .ExternallyOwned();

            // Only IScrollItemStickerTemplateView is mapped here; the Blitzy's Tale module also
            // exposes its template view as IStickerTemplateView, which this module leaves
            // unregistered.
            builder.Register<IScrollItemStickerTemplateView, Album4ScrollItemStickerTemplateView>()
                   .ExternallyOwned();
        }
    }
}
