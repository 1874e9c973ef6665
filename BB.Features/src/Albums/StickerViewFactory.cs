/*
 * Creates a sticker view that matches the album. Holiday and Album4 share the holiday view, which
 * loads a scene, an animation and a shadow object from the sticker's folder. BlitzysTale loads
 * only a scene object and ignores the enabled flag. For example, sticker 12's scene path is
 * "dynamic/features/stickers/12/scene.object".
 */
using System;
using Monosyne;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Holiday.Stickers.Views;
using BB.Features.Albums.BlitzysTale.Stickers.Views;

namespace BB.Features.Albums
{
	internal class StickerViewFactory : IStickerViewFactory
	{
		private readonly Game _game;
		private readonly IRemoteResourceLoader _remoteResourceLoader;

		public StickerViewFactory(Game game, IRemoteResourceLoader remoteResourceLoader)
		{
			_game = game;
			_remoteResourceLoader = remoteResourceLoader;
		}

		public IContentView Create(int albumId, int stickerId, Size size, bool enabled = true)
		{
			// An integer that matches no handled AlbumId falls to the default case and throws
			// ArgumentOutOfRangeException.
			switch ((AlbumId)albumId)
			{
				case AlbumId.Holiday:
				case AlbumId.Album4:
					return CreateHolidaySticker(stickerId, size, enabled);
				case AlbumId.BlitzysTale:
					return CreateBlitzysTaleSticker(stickerId, size);
				default:
					throw new ArgumentOutOfRangeException(nameof(albumId));
			}
		}

		private IContentView CreateHolidaySticker(int stickerId, Size size, bool enabled)
		{
			var view = new HolidayAlbumStickerView(_game, _remoteResourceLoader, size);
			var stickerPath = String.Format("dynamic/features/stickers/{0}/scene.object", stickerId);
			var animationPath = String.Format("dynamic/features/stickers/{0}/sticker.object", stickerId);
			var staticPath = String.Format("dynamic/features/stickers/{0}/shadow.object", stickerId);
			view.SetData(stickerPath, animationPath, staticPath, enabled);
			return view;
		}

		private IContentView CreateBlitzysTaleSticker(int stickerId, Size size)
		{
			// No enabled flag is passed, so a BlitzysTale sticker gets the same setup whatever
			// enabled is.
			var view = new BlitzyTaleStickerView(_game, _remoteResourceLoader, size);
			var stickerPath = String.Format("dynamic/features/stickers/{0}/scene.object", stickerId);
			view.SetData(stickerPath);
			return view;
		}
	}
}
