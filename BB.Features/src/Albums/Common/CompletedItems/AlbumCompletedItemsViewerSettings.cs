/*
 * Display options passed to each completed-item controller: by default the share button is shown,
 * the auto-close interval is zero and the button label is "Collect".
 */
using System;

namespace BB.Features.Albums.Common.CompletedItems
{
    public class AlbumCompletedItemsViewerSettings
    {
        public bool ShowShareButton = true;
        public TimeSpan AutoCloseInterval = TimeSpan.Zero;
        public string CustomButtonText = "Collect";
    }
}
