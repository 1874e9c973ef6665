/*
 * Loads one friend's data, picked by the given id, for the session's album. The friend's sticker
 * list then goes through the base facade's shared update path.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Sets;
using BB.Features.Albums.Common.Status;
using BB.Features.Albums.Common.Stickers;
using BB.Features.ErrorHandling;
using Core;

// ReSharper disable once CheckNamespace
namespace BB.Features.Albums.Common.Layout
{
	internal class FriendDataFacade : DataFacadeBase<GetFriendDataResponse>, IFriendDataFacade
	{
		private readonly string _friendBuffaloId;
		private readonly IAlbumApi _albumApi;
		private readonly AlbumSession _albumSession;

		public FriendDataFacade(string friendBuffaloId, IAlbumApi albumApi, AlbumSession albumSession, IStickersRepository stickersRepository, ISetsRepository setsRepository, IAlbumStatusRepository albumStatusRepository, Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory) : base(albumSession, stickersRepository, setsRepository, albumStatusRepository, networkExecutionStrategyBuilderFactory)
		{
			_friendBuffaloId = friendBuffaloId;
			_albumApi = albumApi;
			_albumSession = albumSession;
		}

		protected override Func<Task<GetFriendDataResponse>> MakeDataRequest()
		{
			// The album id is read from the session when the request runs, not when this delegate
			// is built.
			return () =>
			{
				var albumId = _albumSession.AlbumId;
				return _albumApi.GetFriendDataAsync(albumId, _friendBuffaloId);
			};
		}

		protected override AlbumSticker[] GetStickers(GetFriendDataResponse data)
		{
			// Stickers come from friend_stickers. A null array leaves the sticker repository
			// unchanged.
			return data.friend_stickers;
		}
	}
}
