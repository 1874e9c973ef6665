/*
 * Loads the current user's own data for the session's album. Once a response is accepted, it
 * removes the album's entry from the featured docks badge repository. The base facade handles
 * requesting, caching and repository updates.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Sets;
using BB.Features.Albums.Common.Status;
using BB.Features.Albums.Common.Stickers;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using Core;
using ItemType = BB.Features.FeaturedDocks.Models.ItemType;

// ReSharper disable once CheckNamespace
namespace BB.Features.Albums.Common.Layout
{
	internal class UserDataFacade : DataFacadeBase<GetDataResponse>, IUserDataFacade
	{
		private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;
		private readonly IAlbumApi _albumApi;
		private readonly AlbumSession _albumSession;

		public UserDataFacade(IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository, IAlbumApi albumApi, AlbumSession albumSession, IStickersRepository stickersRepository, ISetsRepository setsRepository, IAlbumStatusRepository albumStatusRepository, Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory) : base(albumSession, stickersRepository, setsRepository, albumStatusRepository, networkExecutionStrategyBuilderFactory)
		{
			_featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
			_albumApi = albumApi;
			_albumSession = albumSession;
		}

		protected override Func<Task<GetDataResponse>> MakeDataRequest()
		{
			// The album id is taken from the session when the request runs.
			return () =>
			{
				var albumId = _albumSession.AlbumId;
				return _albumApi.GetDataAsync(albumId);
			};
		}

		protected override AlbumSticker[] GetStickers(GetDataResponse data)
		{
			// Uses album_stickers; a null array keeps the existing stickers.
			return data.album_stickers;
		}

		/// <summary>
		/// Runs only after the base has accepted the data, so a response with no album or an
		/// inactive status leaves the badge in place.
		/// </summary>
		protected override void OnUpdate(GetDataResponse data)
		{
			_featuredDocksBadgeDataRepository.Remove(ItemType.Album, _albumSession.AlbumId);
			base.OnUpdate(data);
		}
	}
}
