/*
 * Supplies the gift title and message for a sticker by searching every configured set for that
 * sticker's record.
 */
using System.Linq;
using BB.Features.Albums.Common.Sets;

namespace BB.Features.Albums.Common.Layout.Text
{
    internal class AlbumTextProvider : IAlbumTextProvider
    {
        private readonly ISetsRepository _setsRepository;

        public AlbumTextProvider(ISetsRepository setsRepository)
        {
            _setsRepository = setsRepository;
        }

        public string GetStickerForYouTitle(int stickerId) => GetStickerDto(stickerId).gift_title;

        public string GetStickerForYouMessage(int stickerId) => GetStickerDto(stickerId).gift_message;

        /// <summary>
        /// Returns the first match in repository set order, or null if no set holds the id. The
        /// public getters then read a field from that null result, which throws
        /// NullReferenceException.
        /// </summary>
        private Communication.StickerDto GetStickerDto(int stickerId)
        {
            Communication.StickerDto result = null;
            foreach (var set in _setsRepository.GetAll())
            {
                var stickerDto = set.Stickers.FirstOrDefault(s => s.sticker_id == stickerId);
                if (stickerDto is not null)
                {
                    result = stickerDto;
                    break;
                }
            }

            return result;
        }
    }
}
