/*
 * Immutable bundle handed to a navigation controller: the album page view, the set shown first,
 * and every set view model available for navigation.
 */
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.Common.Layout.Set.Controllers
{
	internal class NavigationControllerParameters<TView> where TView : IAlbumPageView
	{
		public readonly TView View;
		public readonly SetViewModel InitialSetViewModel;
		public readonly SetViewModel[] SetViewModels;

		public NavigationControllerParameters(TView view, SetViewModel initialSetViewModel, SetViewModel[] setViewModels)
		{
			View = view;
			InitialSetViewModel = initialSetViewModel;
			SetViewModels = setViewModels;
		}
	}
}
