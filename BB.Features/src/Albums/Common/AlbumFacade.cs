/*
 * Answers sticker, set and album-status queries from three injected repositories, and reloads
 * statuses from check-updates responses. Sticker lookups go through the set repository, which is
 * scanned for the set that contains the sticker id, and missing data throws KeyNotFoundException
 * instead of returning null. A status read combines the stored status with a view-only start time,
 * so an open album reads as view-only once that time has passed. Process clears every stored
 * status before adding those from the response, so statuses written through UpdateAlbumStatus are
 * dropped at the next response.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Sets;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Common.Status;
using BB.Features.Communication.User.Model;
using BB.MonosyneExt;

namespace BB.Features.Albums.Common
{
	internal class AlbumFacade : IAlbumFacade, IAlbumCheckUpdatesResponseProcessor
	{
		private readonly IStickersRepository _stickersRepository;
		private readonly ISetsRepository _setsRepository;
		private readonly IAlbumStatusRepository _albumStatusRepository;

		public AlbumFacade(IStickersRepository stickersRepository, ISetsRepository setsRepository, IAlbumStatusRepository albumStatusRepository)
		{
			_stickersRepository = stickersRepository;
			_setsRepository = setsRepository;
			_albumStatusRepository = albumStatusRepository;
		}

		public StickerDto GetStickerDto(int stickerId)
		{
			var dto = GetStickerInternal(stickerId);
			if (dto == null)
			{
				throw new KeyNotFoundException($"Can not find sticker id={stickerId}");
			}
			return dto;
		}

		/// <summary>
		/// Only setId picks the set; albumId appears only in the error message.
		/// </summary>
		public StickerDto[] GetStickerDtos(int albumId, int setId)
		{
			SetConfigModel setConfig;
			if (_setsRepository.TryGet(setId, out setConfig))
			{
				return setConfig.Stickers;
			}
			throw new KeyNotFoundException($"Can not find set id={setId} in album id={albumId}");
		}

		public SetConfigModel GetSetModel(int stickerId)
		{
			// If a sticker id occurs in more than one set, the first set in repository order wins.
			var setModel = _setsRepository.GetAll().FirstOrDefault(m => m.Stickers.Any(s => s.sticker_id == stickerId));
			if (setModel == null)
			{
				throw new KeyNotFoundException($"Can not find set with sticker id={stickerId}");
			}
			return setModel;
		}

		public void AddSticker(int id, long addedAmount)
		{
			Sticker sticker;
			// Unknown sticker ids are ignored without any error.
			if (_stickersRepository.TryGet(id, out sticker))
			{
				sticker.Amount += addedAmount;
			}
		}

		public AlbumStatus GetStatus(int albumId)
		{
			// An album with no stored status reads as Unknown.
			var status = _albumStatusRepository.TryGet(albumId, out var model) ? (AlbumStatus)model.Status : AlbumStatus.Unknown;
			// Only Open can become ViewOnly, and only when Time.Now is strictly later than a
			// recorded view-only start; an album that is Open with a start time still in the
			// future stays Open.
			if (status == AlbumStatus.Open && TryGetViewOnlyInTime(albumId, out var viewOnlyTime) && Time.Now > viewOnlyTime)
			{
				status = AlbumStatus.ViewOnly;
			}
			return status;
		}

		public void UpdateAlbumStatus(AlbumStatusDto dto)
		{
			_albumStatusRepository.Update(dto.ToModel());
		}

		public bool TryGetViewOnlyInTime(int albumId, out System.DateTime startTime)
		{
			// A ViewOnlyStart of zero or less counts as no view-only time, and startTime is then
			// set to Time.UndefinedTime.
			if (_albumStatusRepository.TryGet(albumId, out var statusModel) && statusModel.ViewOnlyStart > 0)
			{
				startTime = statusModel.ViewOnlyStart.ToDateTime();
				return true;
			}
			startTime = Time.UndefinedTime;
			return false;
		}

		public void Process(CheckUpdatesResponse response)
		{
			_albumStatusRepository.Clear();
			if (response.albums != null)
			{
				foreach (var dto in response.albums)
				{
					_albumStatusRepository.Add(dto.ToModel());
				}
			}
		}

		private StickerDto GetStickerInternal(int stickerId)
		{
			// Throws before reaching the sticker search when no set holds the id.
			var setModel = GetSetModel(stickerId);
			return setModel.Stickers.FirstOrDefault(s => s.sticker_id == stickerId);
		}
	}
}
