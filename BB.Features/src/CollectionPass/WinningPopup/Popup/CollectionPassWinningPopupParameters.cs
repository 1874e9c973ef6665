/*
 * Immutable inputs for the winning popup: countdown duration, the amount shown, the button mode,
 * and a city id that chooses the inventory tab.
 */
using System;

namespace BB.Features.CollectionPass.WinningPopup.Popup
{
    public class CollectionPassWinningPopupParameters
    {
        public readonly TimeSpan Duration;

        public readonly int CollectionPassAmount;

        /// <summary>
        /// Defaults to 0, which the command treats as no city and answers by opening the Decor tab.
        /// </summary>
        public readonly int CityId;

        public readonly bool IsOnlyCollectMode;

        public CollectionPassWinningPopupParameters(TimeSpan duration, int collectionPassAmount, bool isOnlyCollectMode, int cityId = 0)
        {
            Duration = duration;
            CollectionPassAmount = collectionPassAmount;
            IsOnlyCollectMode = isOnlyCollectMode;
            CityId = cityId;
        }

        /// <summary>
        /// The rewards command's form; the popup shows no offer, so the offer id is not kept.
        /// </summary>
        public CollectionPassWinningPopupParameters(TimeSpan collectionPassDuration, int collectionPassAmount, bool isOnlyCollectMode, long offerId)
            : this(collectionPassDuration, collectionPassAmount, isOnlyCollectMode)
        {
        }
    }
}
