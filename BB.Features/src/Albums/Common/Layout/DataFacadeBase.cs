/*
 * Fetches album data over the network, caches the last accepted response, and spreads it into the
 * shared session and the status, sticker and set repositories. GetDataAsync serves the cache until
 * RequestUpdate marks it stale. Subclasses choose the request and the sticker array to use. Update
 * can also be called directly with a response obtained elsewhere.
 */
using System;
using System.Threading;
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
	internal abstract class DataFacadeBase<TData> : IDataFacade<TData>
		where TData : GetDataResponseBase
	{
		private readonly AlbumSession _albumSession;
		private readonly IStickersRepository _stickersRepository;
		private readonly ISetsRepository _setsRepository;
		private readonly IAlbumStatusRepository _albumStatusRepository;
		private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;

		private TData _data;
		private bool _isUpdateRequested;

		protected DataFacadeBase(AlbumSession albumSession, IStickersRepository stickersRepository, ISetsRepository setsRepository, IAlbumStatusRepository albumStatusRepository, Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory)
		{
			_albumSession = albumSession;
			_stickersRepository = stickersRepository;
			_setsRepository = setsRepository;
			_albumStatusRepository = albumStatusRepository;
			_networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
		}

		public async Task<OperationResult<TData>> GetDataAsync(IViewContext viewContext, CancellationToken token)
		{
			if (_data != null && !_isUpdateRequested)
			{
				return new OperationResult<TData>(_data);
			}

			var request = MakeDataRequest();
			// The strategy is built to show a popup for a lost connection or a recoverable
			// failure, and to ignore an ApiResponseException with code 410. The result is returned
			// whether or not it completed.
			var result = await _networkExecutionStrategyBuilderFactory().ShowConnectionLostPopupIfNoInternet(viewContext, token).IgnoreIf<global::ApiCommunication.Exceptions.ApiResponseException>(e => e.ErrorCode == 410).ShowErrorPopupIfRecoverableException(Errors.AlbumGetDataError, viewContext, token).Build<TData>().ExecuteAsync(request, token);

			// The stale flag is cleared only on success, so a failed call fetches again on the
			// next GetDataAsync.
			if (result.IsCompleted)
			{
				_isUpdateRequested = false;
				Update(result.Result);
			}

			return result;
		}

		public void Update(TData data)
		{
			if (data.album == null) return;

			var status = data.album.status;
			// Status is written before the check below, so an inactive album's status still
			// reaches the repository.
			UpdateStatus(status);

			// For a missing or inactive status, the session, the repositories and the cache keep
			// their previous contents.
			if (!_albumStatusRepository.TryGet(status.album_id, out var model) || model.Status == AlbumStatus.Inactive) return;

			UpdateInternal(data.album, GetStickers(data));
			_data = data;
			OnUpdate(_data);
		}

		public void RequestUpdate()
		{
			_isUpdateRequested = true;
		}

		protected abstract Func<Task<TData>> MakeDataRequest();

		protected abstract AlbumSticker[] GetStickers(TData data);

		protected virtual void OnUpdate(TData data)
		{
		}

		private void UpdateInternal(Album album, AlbumSticker[] stickers)
		{
			// The session is set first, so DataChanged fires before the stickers and sets are
			// replaced.
			UpdateSession(album);
			UpdateStickers(stickers);
			UpdateSetsConfig(album.sets);
		}

		private void UpdateSetsConfig(SetConfigDto[] albumSets)
		{
			_setsRepository.RemoveAll();

			foreach (var setDto in albumSets)
			{
				_setsRepository.Add(setDto.ToModel());
			}
		}

		private void UpdateSession(Album album)
		{
			_albumSession.Album = album;
		}

		private void UpdateStatus(AlbumStatusDto dto)
		{
			var model = dto.ToModel();
			_albumStatusRepository.Update(model);
		}

		private void UpdateStickers(AlbumSticker[] stickers)
		{
			// A null array keeps the current stickers; an empty one clears them.
			if (stickers == null) return;

			_stickersRepository.RemoveAll();

			foreach (var stickerDto in stickers)
				_stickersRepository.Add(stickerDto.ToModel());
		}
	}
}
