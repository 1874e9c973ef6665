/*
 * Binds the shared album layout interfaces to the types used by the holiday album when the
 * container is built. Most bindings point to holiday-specific classes. Navigation uses the fading
 * component, the action bar uses the default album view, and the recompletion and trophy slots get
 * Null-prefixed types. Three controllers are added through RegisterController, and only the two
 * set page views and the scroll sticker template view are marked ExternallyOwned.
 */
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Layout.Common.Views;
using BB.Features.Albums.Common.Layout.Main.Views;
using BB.Features.Albums.Common.Layout.Main.Views.Components;
using BB.Features.Albums.Common.Layout.Set;
using BB.Features.Albums.Common.Layout.Set.Controllers;
using BB.Features.Albums.Common.Layout.Views.Components;
using BB.Features.Albums.Common.Stickers.Views;
using BB.Features.Albums.Holiday.Layout;
using BB.Features.Albums.Holiday.Layout.Main.Views.Components;
using BB.Features.Albums.Holiday.Layout.Set;
using BB.Features.Albums.Holiday.Layout.Set.Controllers;
using BB.Features.Albums.Holiday.Layout.Set.Views;
using BB.Features.Albums.Holiday.Stickers.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Albums.Composition
{
	internal class HolidayAlbumLayoutModule : ICompositionModule
	{
		public void Load(ContainerBuilder builder)
		{
			builder.Register<INavigationComponent, FadingNavigationComponent>();
			builder.Register<IUserAlbumControllerFactory, HolidayAlbumUserControllerFactory>();
			builder.Register<IFriendAlbumControllerFactory, HolidayAlbumFriendControllerFactory>();
			builder.Register<IAlbumBindingFactory, HolidayAlbumBindingFactory>();
			builder.Register<IActionBarView, DefaultAlbumActionBarView>();
			builder.Register<IAlbumProgressComponent, HolidayAlbumProgressComponent>();
			// Recompletion progress, trophy and recompletion views are bound to Null-prefixed
			// types rather than holiday implementations.
			builder.Register<IAlbumRecompleteComponent, NullAlbumRecompleteComponent>();
			builder.Register<ITrophyView, NullTrophyView>();
			builder.Register<IRecompleteView, NullRecompleteView>();
			builder.RegisterController<HolidayAlbumNavigationController>();
			builder.RegisterController<HolidayAlbumUserSetPageController>();
			builder.RegisterController<HolidayAlbumFriendSetPageController>();
			builder.Register<IStickersTableFormatter, HolidayAlbumStickersTableFormatter>();
			builder.Register<ICreateSetControllerCommand, HolidayAlbumCreateSetControllerCommand>();
			builder.Register<IStickerInfoPopupResourceProvider, HolidayAlbumStickerInfoPopupResourceProvider>();
			// These three view registrations, unlike every other binding here, are marked
			// ExternallyOwned.
			builder.Register<IHolidayAlbumUserSetPageView, HolidayAlbumUserSetPageView>().ExternallyOwned();
			builder.Register<IHolidayAlbumFriendSetPageView, HolidayAlbumFriendSetPageView>().ExternallyOwned();
			builder.Register<IScrollItemStickerTemplateView, HolidayAlbumScrollItemStickerTemplateView>().ExternallyOwned();
		}
	}
}
