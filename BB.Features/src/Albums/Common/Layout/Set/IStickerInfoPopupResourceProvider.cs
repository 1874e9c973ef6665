/*
 * Supplies the tooltip resource path and turns request and gift expiration TimeSpans into display
 * strings.
 */
using System;

namespace BB.Features.Albums.Common.Layout.Set
{
    public interface IStickerInfoPopupResourceProvider
    {
        string TooltipResourcePath { get; }

        string GetFormattedRequestExpirationText(TimeSpan expiration);

        string GetFormattedGiftExpiration(TimeSpan expiration);
    }
}
