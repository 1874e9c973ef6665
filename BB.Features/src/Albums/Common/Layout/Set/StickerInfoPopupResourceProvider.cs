/*
 * StickerInfoOptions is an immutable bundle of four flags for the sticker info popup, each set
 * once in the constructor. StickerInfoPopupResourceProvider gives the popup its tooltip resource
 * path for the current album and formats request and gift expirations as countdown text.
 */
using System;
using BB.Features.Albums.Common.Layout.Text;
using BB.Utils;

namespace BB.Features.Albums.Common.Layout.Set
{
    public class StickerInfoOptions
    {
        public readonly bool IsViewOnly;
        public readonly bool IsTradingInflowEnabled;
        public readonly bool CanRequest;
        public readonly bool CanGift;

        public StickerInfoOptions(bool isViewOnly, bool isTradingInflowEnabled, bool canRequest, bool canGift)
        {
            IsViewOnly = isViewOnly;
            IsTradingInflowEnabled = isTradingInflowEnabled;
            CanRequest = canRequest;
            CanGift = canGift;
        }
    }

    internal class StickerInfoPopupResourceProvider : IStickerInfoPopupResourceProvider
    {
        private readonly IAlbumResourcesPathResolver _albumResourcesPathResolver;
        private readonly IAlbumTextProvider _albumTextProvider;
        private readonly AlbumSession _albumSession;

        public StickerInfoPopupResourceProvider(IAlbumResourcesPathResolver albumResourcesPathResolver, IAlbumTextProvider albumTextProvider, AlbumSession albumSession)
        {
            _albumResourcesPathResolver = albumResourcesPathResolver;
            _albumTextProvider = albumTextProvider;
            _albumSession = albumSession;
        }

        /// <summary>
        /// Recomputed on each read from the session's AlbumId, so it follows whichever album the
        /// session currently holds.
        /// </summary>
        public string TooltipResourcePath => _albumResourcesPathResolver.GetStickerInfoTooltipPath(_albumSession.AlbumId);

        /// <summary>
        /// Virtual so an album type can change the wording. By default, both the request and gift
        /// expirations use the same countdown format.
        /// </summary>
        public virtual string GetFormattedRequestExpirationText(TimeSpan expiration) => TimeFormatter.ToCountdown(expiration);

        public virtual string GetFormattedGiftExpiration(TimeSpan expiration) => TimeFormatter.ToCountdown(expiration);
    }
}
