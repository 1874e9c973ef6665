/*
 * Immutable outcome of the sticker info popup: an action and, for Gift and Request, the sticker
 * view model it applies to. NoAction leaves ViewModel null, so readers should check Action first.
 */
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.Common.Layout.Set.Controllers
{
	internal class AlbumStickersInfoControllerResult : AlbumControllerResultBase
	{
		public readonly StickerAction Action;
		public readonly StickerViewModel ViewModel;

		/// <summary>
		/// Because the constructor is private, the three factory methods are the only way to build
		/// a result.
		/// </summary>
		private AlbumStickersInfoControllerResult(StickerAction action, StickerViewModel viewModel = null)
		{
			Action = action;
			ViewModel = viewModel;
		}

		internal static AlbumStickersInfoControllerResult NoAction()
		{
			return new AlbumStickersInfoControllerResult(StickerAction.None);
		}

		internal static AlbumStickersInfoControllerResult Gift(StickerViewModel viewModel)
		{
			return new AlbumStickersInfoControllerResult(StickerAction.Gift, viewModel);
		}

		internal static AlbumStickersInfoControllerResult Request(StickerViewModel viewModel)
		{
			return new AlbumStickersInfoControllerResult(StickerAction.Request, viewModel);
		}
	}
}
