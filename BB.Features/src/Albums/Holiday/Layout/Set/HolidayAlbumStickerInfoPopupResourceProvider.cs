/*
 * Puts the holiday album's wording around the expiration text for requesting and gifting stickers.
 * Each override gets the duration text from the common base provider and inserts it into a fixed
 * English sentence.
 */
using System;
using BB.Features.Albums.Common;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Layout.Set;
using BB.Features.Albums.Common.Layout.Text;

namespace BB.Features.Albums.Holiday.Layout.Set
{
    internal class HolidayAlbumStickerInfoPopupResourceProvider : StickerInfoPopupResourceProvider
    {
        private const string RequestExpirationTextFormat = "Must wait {0} to request again";
        private const string GiftExpirationTextFormat = "Must wait {0} to gift again";

        public HolidayAlbumStickerInfoPopupResourceProvider(IAlbumResourcesPathResolver albumResourcesPathResolver, 
            IAlbumTextProvider albumTextProvider, AlbumSession albumSession) : base(albumResourcesPathResolver, albumTextProvider, albumSession)
        {
        }

        public override string GetFormattedRequestExpirationText(TimeSpan expiration)
        {
            // The base result is used only as the {0} value. For example, if the base returns
            // "2h", the result is "Must wait 2h to request again".
            var textElement = base.GetFormattedRequestExpirationText(expiration);
            return string.Format(RequestExpirationTextFormat, textElement);
        }

        public override string GetFormattedGiftExpiration(TimeSpan expiration)
        {
            var textElement = base.GetFormattedGiftExpiration(expiration);
            return string.Format(GiftExpirationTextFormat, textElement);
        }
    }
}
