/*
 * Handles the "set seen" flow for one album, whose id is captured from the session at
 * construction. SendSetIsSeen reports a set's new stickers to the server, and MarkSetAsSeen clears
 * their local IsNew flags. Both find stickers the same way, through GetNewStickers. That method
 * reads the set's sticker list from the album facade and keeps only the repository stickers still
 * flagged new. Once MarkSetAsSeen has run, the set has no new stickers left, so SendSetIsSeen
 * would send nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.ErrorHandling;
using Core;

namespace BB.Features.Albums.Common.Layout.Set
{
    internal class StickerSetSynchronizer : IStickerSetSynchonizer
    {
        private readonly int _albumId;
        private readonly IAlbumFacade _albumFacade;
        private readonly IStickersRepository _stickersRepository;
        private readonly System.Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilder;
        private readonly IAlbumApi _albumApi;

        public StickerSetSynchronizer(AlbumSession albumSession, IAlbumFacade albumFacade, IStickersRepository stickersRepository,
            System.Func<INetworkExecutionStrategyBuilder> executionStrategyBuilder, IAlbumApi albumApi)
        {
            _albumId = albumSession.AlbumId;
            _albumFacade = albumFacade;
            _stickersRepository = stickersRepository;
            _executionStrategyBuilder = executionStrategyBuilder;
            _albumApi = albumApi;
        }

        /// <summary>
        /// async void, so callers cannot await it or catch its exceptions. The id array is built
        /// before the first await. This lets a caller invoke this and then MarkSetAsSeen right away
        /// and still send the ids.
        /// </summary>
        public async void SendSetIsSeen(int setId)
        {
            var newStickerIds = GetNewStickers(setId).Select(s => s.Id).ToArray();
            if (newStickerIds.Length > 0)
            {
                // An AppException with code 2103 is handled by a completed task, so that error
                // ends the call quietly. Nothing is sent when the set has no new stickers.
                await _executionStrategyBuilder().ExecuteIf<AppException>(2103, e => Task.CompletedTask)
                    .Build<ProcessStickerPageResponse>()
                    .ExecuteAsync(() => _albumApi.ProcessStickerPageAsync(_albumId, newStickerIds), CancellationToken.None);
            } 
        }

        public void MarkSetAsSeen(int setId)
        {
            foreach (var sticker in GetNewStickers(setId))
            {
                sticker.IsNew = false;
            }
        }

        /// <summary>
        /// A lazy iterator, so each enumeration asks the facade again and sees the current IsNew
        /// flags.
        /// </summary>
        private IEnumerable<Sticker> GetNewStickers(int setId)
        {
            var stickerDtos = _albumFacade.GetStickerDtos(_albumId, setId);
            foreach (var stickerDto in stickerDtos)
            {
                if (_stickersRepository.TryGet(stickerDto.sticker_id, out var sticker) && sticker.IsNew)
                    yield return sticker;
            }
        }
    }
}
