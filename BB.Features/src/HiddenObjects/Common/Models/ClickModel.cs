/*
 * Records one click in a round as an immutable value: when it happened, which item id it found if
 * any, whether a hint produced it, and a penalty in seconds. The private constructor means clicks
 * come only from the three factories, each fixing one combination of these values.
 */
using System;

namespace BB.Features.HiddenObjects.Common.Models
{
    internal class ClickModel
    {
        public readonly DateTime ClickTime;
        public readonly int? FoundItem;
        public readonly bool UsedHint;
        public readonly int PenaltySecond;

        private ClickModel(DateTime clickTime, int? foundItem, bool usedHint, int penaltySecond)
        {
            ClickTime = clickTime;
            FoundItem = foundItem;
            UsedHint = usedHint;
            PenaltySecond = penaltySecond;
        }

        public static ClickModel CreateMissClickModel(DateTime clickTime, int? penaltySecond)
        {
            // A null penalty becomes 0 through GetValueOrDefault, and a miss never carries an item
            // or a hint flag.
            return new ClickModel(clickTime, null, false, penaltySecond.GetValueOrDefault());
        }

        public static ClickModel CreatePickItemModel(DateTime clickTime, int itemId)
        {
            return new ClickModel(clickTime, itemId, false, 0);
        }

        public static ClickModel CreateHintItemModel(DateTime clickTime, int itemId)
        {
            return new ClickModel(clickTime, itemId, true, 0);
        }
    }
}
